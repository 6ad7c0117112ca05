// Stand-in for Silverlight's System.Windows.Media.Imaging bitmaps: a pixel size and the pixels, one
// premultiplied ARGB int each, row by row. Nothing is drawn.
namespace System.Windows.Media.Imaging
{
	public class BitmapSource
	{
		public int PixelWidth { get; protected set; }
		public int PixelHeight { get; protected set; }
	}

	public class WriteableBitmap : BitmapSource
	{
		public WriteableBitmap(int a_pixelWidth, int a_pixelHeight)
		{
			PixelWidth = a_pixelWidth;
			PixelHeight = a_pixelHeight;
			Pixels = new int[a_pixelWidth * a_pixelHeight];
		}

		public int[] Pixels { get; private set; }
	}
}
