/*
 * Formats "<sup>" spans top-aligned at 60 % of the reference size, so 20 becomes 12, always in
 * extra-light weight.
 */
using Dortetia.Common.Generics;
using System.Windows;
using System.Windows.Documents;

namespace Dortetia.Common.Helper
{
    internal class TagSup : TagBase
    {
        public TagSup()
            : base("<sup>", "</sup>")
        {
        }

        protected override Run GetAsFormatedRun(string text, WpfFont referenz)
        {
            Run result = new Run(text);
            result.FontWeight = FontWeights.ExtraLight;
            result.FontSize = referenz.FontSize * 0.6;
            result.BaselineAlignment = BaselineAlignment.Top;
            return result;
        }
    }
}
