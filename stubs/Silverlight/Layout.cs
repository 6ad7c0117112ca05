// Stand-in for Silverlight's layout values (System.Windows): GridLength, GridUnitType and Size.
namespace System.Windows
{
	public enum GridUnitType { Auto, Pixel, Star }

	public struct GridLength
	{
		public GridLength(double a_value, GridUnitType a_type) : this()
		{
			Value = a_value;
			GridUnitType = a_type;
		}

		public static GridLength Auto { get { return new GridLength(1.0, GridUnitType.Auto); } }
		public double Value { get; private set; }
		public GridUnitType GridUnitType { get; private set; }
	}

	public struct Size
	{
		public Size(double a_width, double a_height) : this()
		{
			Width = a_width;
			Height = a_height;
		}

		/// <summary>
		/// Negative sizes are kept here; Silverlight's Size throws on them.
		/// </summary>
		public double Width { get; set; }
		public double Height { get; set; }
	}
}
