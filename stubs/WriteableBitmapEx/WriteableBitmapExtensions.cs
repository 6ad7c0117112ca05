// Stand-in for the WriteableBitmapEx library, which cannot be had here: Flip and Clone on the pixels.
namespace System.Windows.Media.Imaging
{
	public static class WriteableBitmapExtensions
	{
		public enum FlipMode
		{
			/// <summary>Mirrors around the vertical axis: each row is reversed.</summary>
			Vertical
		}

		public static WriteableBitmap Flip(this WriteableBitmap a_this, FlipMode a_mode)
		{
			WriteableBitmap result = new WriteableBitmap(a_this.PixelWidth, a_this.PixelHeight);
			for (int y = 0; y < a_this.PixelHeight; y++)
				for (int x = 0; x < a_this.PixelWidth; x++)
					result.Pixels[y * a_this.PixelWidth + x] = a_this.Pixels[y * a_this.PixelWidth + a_this.PixelWidth - 1 - x];
			return result;
		}

		public static WriteableBitmap Clone(this WriteableBitmap a_this)
		{
			WriteableBitmap result = new WriteableBitmap(a_this.PixelWidth, a_this.PixelHeight);
			a_this.Pixels.CopyTo(result.Pixels, 0);
			return result;
		}
	}
}
