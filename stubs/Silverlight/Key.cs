// Stand-in for Silverlight's System.Windows.Input.Key: the members the code names, in Silverlight's
// order, so that A..Z, D0..D9 and NumPad0..NumPad9 stay contiguous.
namespace System.Windows.Input
{
	public enum Key
	{
		None, Back, Enter, Escape, Space, End, Left, Up, Right, Down, Delete,
		D0, D1, D2, D3, D4, D5, D6, D7, D8, D9,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		NumPad0, NumPad1, NumPad2, NumPad3, NumPad4, NumPad5, NumPad6, NumPad7, NumPad8, NumPad9,
		Multiply, Add, Subtract, Decimal, Divide
	}
}
