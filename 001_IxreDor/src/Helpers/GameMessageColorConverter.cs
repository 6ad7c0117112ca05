/*
 * Picks a display color for each GameMessageType and hands it back either as a plain Color or
 * wrapped in a SolidColorBrush, depending on the requested target type. Only Brush and Color are
 * accepted as targets, and conversion runs one way only.
 */
using System;
using IxreDor.Models;
using SupplamentalCL.Silverlight.Helpers;
using SupplamentalCL.Silverlight.Extensions;
using System.Windows.Media;

namespace IxreDor.Helpers
{
    public class GameMessageColorConverter : ValueConverterBase<GameMessageType>
    {

        public override TTarget Convert<TTarget>(GameMessageType a_value, object a_parameter)
        {
            // Gray is the starting value, so Debug and any type without its own case end up gray.
            Color retVal = Colors.Gray;
            switch (a_value)
            {
                case GameMessageType.Debug:
                    break;
                case GameMessageType.Info:
                    retVal = Colors.White;
                    break;
                case GameMessageType.Gain:
                    // Full alpha, red 0, green 255, blue 0 gives pure green.
                    retVal = Color.FromArgb(byte.MaxValue, 0, byte.MaxValue, 0);
                    break;
                case GameMessageType.Loss:
                    retVal = Colors.Red;
                    break;
                default:
                    break;
            }
            // When the Inherits check on Brush against TTarget passes, the color is wrapped in a
            // new SolidColorBrush; otherwise the Color itself is passed to AssumeIs.
            if (typeof(Brush).Inherits<TTarget>())
                return new SolidColorBrush(retVal).AssumeIs<TTarget>();

            return retVal.AssumeIs<TTarget>();
        }

        #region ValueConverterBase Member
        protected override bool SupportsTargetType(Type a_targetType)
        {
            if (a_targetType == typeof(Brush))
                return true;
            else if (a_targetType == typeof(Color))
                return true;
            else
                return false;
        }

        protected override bool GetCanConvertBack()
        {
            return false;
        }
        #endregion
    }
}
