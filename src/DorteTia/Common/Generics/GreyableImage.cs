/*
 * Image control that shows a greyscale version of its picture while disabled and the original
 * picture while enabled. The static constructor attaches a change callback to IsEnabled for this
 * type only. That callback swaps Source between the original bitmap and a converted copy.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Controls;
using System.Windows.Interop;

namespace Dortetia.Common.Generics
{
    public class GreyableImage : Image
    {
        static GreyableImage()
        {
            IsEnabledProperty.OverrideMetadata(typeof(GreyableImage),
                new FrameworkPropertyMetadata(true,
                    OnAutoGreyScaleImageIsEnabledPropertyChanged));
        }

        private static void OnAutoGreyScaleImageIsEnabledPropertyChanged(DependencyObject source, DependencyPropertyChangedEventArgs args)
        {
            GreyableImage AutoGreyableImage = source as GreyableImage;
            bool NewState = Convert.ToBoolean(args.NewValue);

            if (AutoGreyableImage != null)
            {
                if (!NewState)
                {
                    // The current Source is converted as it is, whether it came from a URI or a
                    // stream; without a bitmap there is nothing to grey.
                    BitmapSource originalSource = AutoGreyableImage.Source as BitmapSource;
                    if (originalSource == null)
                        return;

                    AutoGreyableImage.Source = new FormatConvertedBitmap(originalSource, PixelFormats.Gray32Float, null, 0);
                    // Gray32Float has no alpha channel, so the original image serves as opacity
                    // mask to keep the transparent areas transparent.
                    AutoGreyableImage.OpacityMask = new ImageBrush(originalSource);
                }
                else
                {
                    // The original is recovered from the FormatConvertedBitmap that was set when
                    // the control was disabled; a Source set since then is kept.
                    FormatConvertedBitmap greySource = AutoGreyableImage.Source as FormatConvertedBitmap;
                    if (greySource != null)
                        AutoGreyableImage.Source = greySource.Source;
                    AutoGreyableImage.OpacityMask = null;
                }
            }
        }
    }
}
