/*
 * Holds a font as WPF family, style, weight and size, and converts between that and a
 * System.Drawing.Font used by Windows Forms. An instance can be built from a drawing font, from
 * explicit WPF values or from a WPF control. It can then be applied to a control or turned into a
 * new drawing font. Only italic and bold survive the trip in either direction; other styles and
 * weights become normal or regular.
 */
using System;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using FontFamily = System.Windows.Media.FontFamily;
using FontStyle = System.Windows.FontStyle;

namespace Dortetia.Common.Generics
{
    [Serializable]
    public class WpfFont
    {
        /// <summary>
        /// Null is rejected with InvalidOperationException. This is the only constructor that sets
        /// OldFormat.
        /// </summary>
        public WpfFont(Font oldFont)
        {
            if (oldFont != null)
            {
                InitFromOldFormat(oldFont);
            }
            else
                throw new InvalidOperationException("Schrift darf nicht null sein!");
        }

        public WpfFont(FontFamily fontfamily, FontStyle fontStyle, FontWeight fontWeight, double fontSize)
        {
            WpfFontFamily = fontfamily;
            WpfFontStyle = fontStyle;
            WpfFontWeight = fontWeight;
            FontSize = fontSize;
        }

        public WpfFont(Control ctrl)
        {
            WpfFontFamily = ctrl.FontFamily;
            WpfFontStyle = ctrl.FontStyle;
            WpfFontWeight = ctrl.FontWeight;
            FontSize = ctrl.FontSize;
        }

        public FontFamily WpfFontFamily { get; private set; }
        public FontStyle WpfFontStyle { get; private set; }
        public FontWeight WpfFontWeight { get; private set; }

        public double FontSize { get; set; }

        public Font OldFormat { get; set; }

        /// <summary>
        /// Only a weight of exactly Bold maps to bold. Example: an italic, Bold WPF font of size 16
        /// becomes a drawing font with Italic | Bold and an em size of 12 points. The size is
        /// converted from WPF units (1/96 inch) to points (1/72 inch).
        /// </summary>
        public Font ToOldFormat()
        {
            var style = WpfFontStyle == FontStyles.Italic ? System.Drawing.FontStyle.Italic : System.Drawing.FontStyle.Regular;
            style |= WpfFontWeight == FontWeights.Bold ? System.Drawing.FontStyle.Bold : System.Drawing.FontStyle.Regular;
            return new Font(WpfFontFamily.ToString(), (float)(FontSize * 72 / 96), style);
        }

        /// <summary>
        /// Underline and strikeout of the source font are not carried over, and the size in points
        /// is converted to WPF units: 12 points give 16.
        /// </summary>
        private void InitFromOldFormat(Font font)
        {
            OldFormat = font;
            WpfFontFamily = new FontFamily(font.Name);
            WpfFontStyle = font.Italic ? FontStyles.Italic : FontStyles.Normal;
            WpfFontWeight = font.Bold ? FontWeights.Bold : FontWeights.Normal;
            FontSize = font.SizeInPoints * 96 / 72;
        }

        public void SetFontTo(Control ctrl)
        {
            ctrl.FontFamily = WpfFontFamily;
            ctrl.FontWeight = WpfFontWeight;
            ctrl.FontStyle = WpfFontStyle;
            ctrl.FontSize = FontSize;
        }

        /// <summary>
        /// Converts through a temporary WpfFont, so a null font throws InvalidOperationException
        /// before the control is touched.
        /// </summary>
        public static void SetFontTo(Font oldFontFormat, Control ctrl)
        {
            var font = new WpfFont(oldFontFormat);

            ctrl.FontFamily = font.WpfFontFamily;
            ctrl.FontWeight = font.WpfFontWeight;
            ctrl.FontStyle = font.WpfFontStyle;
            ctrl.FontSize = font.FontSize;
        }
    }
}
