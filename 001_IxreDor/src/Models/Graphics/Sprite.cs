/*
 * Decodes a PNG stream into an image, turns it into a bitmap on the first read of Source, and
 * serves that bitmap flipped while Facing is East. Changing Facing raises notifications for both
 * Facing and Source so bound views fetch the image again. Weight is a plain notified value.
 */
using System;
using System.Windows.Media.Imaging;
using SupplamentalCL.Silverlight.Linq;
using SupplamentalCL.Silverlight.Practices;
using ImageTools;
using ImageTools.IO.Png;
using System.IO;

namespace IxreDor.Models.Graphics
{
    public class Sprite : BindableBase, IWeighted
    {
        private ExtendedImage          _image = null;
        private WriteableBitmap        _source = null;
        private FacingDirection        _facing = FacingDirection.West;
        private double                 _dWeight = 1.0;

        private Sprite() { }

        public Sprite(Stream a_stream)
        {
            if (a_stream == null) return;

            _image = new ExtendedImage();
            PngDecoder pngDecoder = new PngDecoder();
            pngDecoder.Decode(_image, a_stream);
            // The stream is closed once decoded, so the caller must not read it again.
            a_stream.Close();
        }
        public BitmapSource Source
        {
            get
            {
                if (_source == null) _source = _image.ToBitmap();
                // East reads run Flip on the cached bitmap every time, and the flipped result is
                // not stored.
                if (_facing == FacingDirection.East) return _source.Flip(WriteableBitmapExtensions.FlipMode.Vertical);
                return _source;
            }
        }
        public double Weight
        {
            get { return _dWeight; }
            set
            {
                _dWeight = value;
                RaisePropertyChanged("Weight");
            }
        }
        public FacingDirection Facing
        {
            get { return _facing; }
            set
            {
                if (_facing != value)
                {
                    _facing = value;
                    RaisePropertyChanged("Facing");
                    RaisePropertyChanged("Source");
                }
            }
        }

        /// <summary>
        /// Facing, image and cached bitmap are copied, but Weight is not, so a clone starts at 1.0.
        /// </summary>
        public Sprite Clone()
        {
            Sprite clone = new Sprite
                               {
                                   _facing = this._facing,
                                   _image = _image == null ? null : _image.Clone(),
                                   _source = _source == null ? null : _source.Clone()
                               };

            return clone;
        }
    }
}
