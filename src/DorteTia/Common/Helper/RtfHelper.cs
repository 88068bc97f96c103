/*
 * Builds single-paragraph FlowDocuments for rich text boxes from plain text or from text with the
 * simple markup tags known to TagInterpreter. It also strips those tags and reformats "<sub>"
 * spans directly inside an existing RichTextBox. Tag detection uses a regular expression, while
 * the actual handling knows only the fixed tag list in TagInterpreter.
 */
using Dortetia.Common.Generics;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Documents;

namespace Dortetia.Common.Helper
{
    public static class RtfHelper
    {
        #region Method: AsRtfDocument

        public static FlowDocument AsDokumentForRtb(string text)
        {
            FlowDocument result = new FlowDocument();
            Paragraph p = new Paragraph();
            p.Inlines.Add(new Run(text));
            result.Blocks.Add(p);
            return result;
        }

        /// <summary>
        /// Passing the same Run as both arguments makes TagBase.Split delete the tag markers from
        /// this run itself rather than from a separate original.
        /// </summary>
        public static FlowDocument AsDokumentForRtb(string text, WpfFont currentFont)
        {
            FlowDocument result = new FlowDocument();
            Paragraph para = new Paragraph();
            if (!IsTextWithHtmlTags(text))
            {
                para.Inlines.Add(new Run(text));
            }
            else
            {
                Run run = new Run(text);
                para.Inlines.AddRange(TagInterpreter.InterpretHtmlTags(run, run, currentFont));
            }
            result.Blocks.Add(para);
            return result;
        }

        #endregion Method: AsRtfDocument

        #region Method: RemoveHtmlTags

        public static string RemoveHtmlTags(string text)
        {
            // The regex check only decides whether to replace at all. An unknown tag such as "<x>"
            // passes the check but stays in the text.
            if (!IsTextWithHtmlTags(text))
                return text;

            return TagInterpreter.RemoveHtmlTags(text);
        }
        #endregion Method: RemoveHtmlTags

        #region Method: IsTextWithHtmlTags

        /// <summary>
        /// Any text containing "&lt;", then at least one character other than "&gt;", then "&gt;"
        /// counts, whether or not it is a known tag. Null or empty text returns false.
        /// </summary>
        public static bool IsTextWithHtmlTags(string text)
        {
            try
            {
                if (!string.IsNullOrEmpty(text))
                {
                    Regex isHtml = new Regex("<[^>]+>");
                    return isHtml.IsMatch(text);
                }
            }
            catch { }
            return false;
        }
        #endregion Method: IsTextWithHtmlTags

        #region Method: ConvertHtmlTagsToRtf

        public static void ConvertHtmlTagsToRtf(RichTextBox control)
        {
            try
            {
                // Each pass re-reads the whole document and takes the first "<sub>" and the first
                // "</sub>" from the start. It deletes both markers and sets the text between them
                // to normal weight and size 11, and it repeats until no "<sub>" is left. If no
                // closing marker is found, the null range throws and the catch ends the loop.
                while (true)
                {
                    TextRange tr = new TextRange(control.Document.ContentStart, control.Document.ContentEnd);
                    if (!tr.Text.Contains("<sub>"))
                        break;

                    TextRange tagStart = FindWordFromPosition(control.Document.ContentStart, "<sub>");
                    TextRange tagEnde = FindWordFromPosition(control.Document.ContentStart, "</sub>");
                    TextRange formatiert = new TextRange(tagStart.End, tagEnde.Start);

                    tagStart.Text = string.Empty;
                    tagEnde.Text = string.Empty;
                    formatiert.ApplyPropertyValue(TextElement.FontWeightProperty, System.Windows.FontWeights.Normal);
                    formatiert.ApplyPropertyValue(TextElement.FontSizeProperty, 11d);
                }
            }
            catch (System.Exception) { }
        }

        /// <summary>
        /// Scans forward one context position at a time and searches only the text of the current
        /// run, so a word split across two runs is not found. Returns the range of the first match,
        /// or null.
        /// </summary>
        private static TextRange FindWordFromPosition(TextPointer position, string word)
        {
            while (position != null)
            {
                if (position.GetPointerContext(LogicalDirection.Forward) == TextPointerContext.Text)
                {
                    var text = position.GetTextInRun(LogicalDirection.Forward);
                    var index = text.IndexOf(word);
                    if (index >= 0)
                    {
                        var start = position.GetPositionAtOffset(index);
                        var end = start.GetPositionAtOffset(word.Length);
                        return new TextRange(start, end);
                    }
                }
                position = position.GetNextContextPosition(LogicalDirection.Forward);
            }
            return null;
        }
        #endregion Method: ConvertHtmlTagsToRtf
    }
}
