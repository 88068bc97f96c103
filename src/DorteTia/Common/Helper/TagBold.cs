/*
 * Formats "<b>" spans. When the reference font is already bold, the span is set off with blue
 * text; otherwise it is drawn extra bold.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;
using Dortetia.Common.Generics;

namespace Dortetia.Common.Helper
{
    internal class TagBold : TagBase
    {
        public TagBold()
            : base("<b>", "</b>")
        {
        }

        protected override Run GetAsFormatedRun(string text, WpfFont referenz)
        {
            Run result = new Run(text);
            if (referenz.WpfFontWeight == FontWeights.Bold)
                result.Foreground = Brushes.Blue;
            else
                result.FontWeight = FontWeights.ExtraBold;

            return result;
        }
    }
}
