// Stand-in for the ImageTools library's ExtendedImage and PngDecoder, which cannot be had here. The
// PNG data is really decoded, through the StbImageSharp package.
using System.IO;
using System.Windows.Media.Imaging;
using StbImageSharp;

namespace ImageTools
{
	public class ExtendedImage
	{
		internal int Width;
		internal int Height;
		/// <summary>Red, green, blue and alpha bytes, row by row.</summary>
		internal byte[] Rgba;

		public ExtendedImage Clone()
		{
			return new ExtendedImage { Width = Width, Height = Height, Rgba = (byte[])Rgba.Clone() };
		}

		public WriteableBitmap ToBitmap()
		{
			WriteableBitmap bitmap = new WriteableBitmap(Width, Height);
			for (int i = 0; i < bitmap.Pixels.Length; i++)
			{
				int a = Rgba[i * 4 + 3];
				bitmap.Pixels[i] = (a << 24) | (Rgba[i * 4] * a / 255 << 16) | (Rgba[i * 4 + 1] * a / 255 << 8) | (Rgba[i * 4 + 2] * a / 255);
			}
			return bitmap;
		}
	}
}

namespace ImageTools.IO.Png
{
	public class PngDecoder
	{
		public void Decode(ExtendedImage a_image, Stream a_stream)
		{
			ImageResult result = ImageResult.FromStream(a_stream, ColorComponents.RedGreenBlueAlpha);
			a_image.Width = result.Width;
			a_image.Height = result.Height;
			a_image.Rgba = result.Data;
		}
	}
}
