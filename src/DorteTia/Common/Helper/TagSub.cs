/*
 * Formats "<sub>" spans as subscript at 70 % of the reference font size, so 20 becomes 14. The
 * span keeps bold when the reference is bold and uses light weight otherwise.
 */
using Dortetia.Common.Generics;
using System.Windows;
using System.Windows.Documents;

namespace Dortetia.Common.Helper
{
    internal class TagSub : TagBase
    {
        public TagSub()
            : base("<sub>", "</sub>")
        {
        }

        protected override Run GetAsFormatedRun(string text, WpfFont referenz)
        {
            Run result = new Run(text);
            if (referenz.WpfFontWeight == FontWeights.Bold)
                result.FontWeight = FontWeights.Bold;
            else
                result.FontWeight = FontWeights.Light;

            result.FontSize = referenz.FontSize * 0.7;
            result.BaselineAlignment = BaselineAlignment.Subscript;
            return result;
        }
    }
}
