/*
 * Formats "<u>" spans by underlining them. The reference font is not used, so size and weight are
 * left unset on the run.
 */
using Dortetia.Common.Generics;
using System.Windows;
using System.Windows.Documents;

namespace Dortetia.Common.Helper
{
    internal class TagUnderline : TagBase
    {
        public TagUnderline()
            : base("<u>", "</u>")
        {
        }

        protected override Run GetAsFormatedRun(string text, WpfFont referenz)
        {
            Run result = new Run(text);
            result.TextDecorations = TextDecorations.Underline;
            return result;
        }
    }
}
