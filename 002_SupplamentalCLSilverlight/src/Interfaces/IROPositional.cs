/*
 * Read-only integer X and Y position of an object.
 */
namespace SupplamentalCL.Silverlight.Interfaces
{
	public interface IROPositional
	{
		int PositionX
		{
			get;
		}

		int PositionY
		{
			get;
		}
	}
}
