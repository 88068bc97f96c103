/*
 * Base for one markup tag pair. IsInside tests whether a run's text contains the start marker.
 * Split cuts the run at the first start and end markers into a plain prefix, a formatted middle
 * made by the subclass's GetAsFormatedRun, and a plain suffix. TagInterpreter calls Split and then
 * passes each resulting run back through all tags.
 */
using Dortetia.Common.Generics;
using System.Collections.Generic;
using System.Windows.Documents;

namespace Dortetia.Common.Helper
{
    internal abstract class TagBase
    {
        public string TagStart { get; private set; }
        public string TagEnd { get; private set; }

        protected TagBase(string tagStart, string tagEnd)
        {
            TagStart = tagStart;
            TagEnd = tagEnd;
        }

        public bool IsInside(Run text)
        {
            TextRange tr = new TextRange(text.ContentStart, text.ContentEnd);
            return tr.Text.Contains(TagStart);
        }

        /// <summary>
        /// Example: "a&lt;b&gt;x&lt;/b&gt;c" yields "a", the formatted "x" and "c". Empty parts are
        /// dropped, so "&lt;b&gt;x&lt;/b&gt;" yields only the formatted run. Without a start marker
        /// the run is returned unchanged; without an end marker the formatted part runs to the end.
        /// </summary>
        public List<Run> Split(Run text, Run originalText, WpfFont referenz)
        {
            List<Run> result = new List<Run>();

            var start = FindWordFromPosition(text.ContentStart, TagStart);
            var end = FindWordFromPosition(text.ContentStart, TagEnd);

            if (start == null)
            {
                result.Add(text);
                return result;
            }
            if (end == null)
                end = new System.Windows.Documents.TextRange(text.ContentEnd, text.ContentEnd);

            // For the top-level run, the markers are cleared in the run itself. For a piece
            // produced by an earlier split, the first matching markers in originalText are cleared
            // instead and the piece keeps its own. Either way, the ranges below exclude the marker
            // text.
            if (text == originalText)
                start.Text = end.Text = string.Empty;
            else
            {
                var originalStart = FindWordFromPosition(originalText.ContentStart, TagStart);
                var originalEnd = FindWordFromPosition(originalText.ContentStart, TagEnd);

                originalStart.Text = string.Empty;
                if (originalEnd != null)
                    originalEnd.Text = string.Empty;
            }

            TextRange anfang = new TextRange(text.ContentStart, start.Start);
            TextRange formatiert = new TextRange(start.End, end.Start);
            TextRange ende = new TextRange(end.End, text.ContentEnd);

            if (!string.IsNullOrEmpty(anfang.Text))
                result.Add(new Run(anfang.Text));

            if (!string.IsNullOrEmpty(formatiert.Text))
                result.Add(GetAsFormatedRun(formatiert.Text, referenz));

            if (!string.IsNullOrEmpty(ende.Text))
                result.Add(new Run(ende.Text));

            return result;
        }

        /// <summary>
        /// The same forward scan as in RtfHelper: it matches only within a single text run and
        /// returns null when the word is not found.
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

        protected abstract Run GetAsFormatedRun(string text, WpfFont referenz);
    }
}
