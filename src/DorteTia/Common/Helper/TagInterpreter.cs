/*
 * Turns a run containing markup into a list of formatted runs using the four tag classes, and
 * removes those markers from plain strings.
 */
using Dortetia.Common.Generics;
using System.Collections.Generic;
using System.Windows.Documents;

namespace Dortetia.Common.Helper
{
    internal class TagInterpreter
    {
        /// <summary>
        /// Order matters: the first tag in this list that is found in a run is split first, so bold
        /// comes before sub, sup and underline.
        /// </summary>
        static readonly List<TagBase> Tags;

        static TagInterpreter()
        {
            Tags = new List<TagBase>();

            Tags.Add(new TagBold());
            Tags.Add(new TagSub());
            Tags.Add(new TagSup());
            Tags.Add(new TagUnderline());
        }

        #region Method: InterpretHtmlTags

        /// <summary>
        /// The first tag found splits the run, and every piece is processed again so nested or
        /// repeated tags are also formatted.
        /// </summary>
        public static List<Run> InterpretHtmlTags(Run text, Run originalText, WpfFont referenz)
        {
            List<Run> result = new List<Run>();

            foreach (TagBase tag in Tags)
            {
                if (tag.IsInside(text))
                {
                    foreach (var item in tag.Split(text, originalText, referenz))
                    {
                        result.AddRange(InterpretHtmlTags(item, originalText, referenz));
                    }
                    break;
                }
            }

            // Reached when the run has no known tag, or when every piece of the split was empty;
            // the run itself is returned then.
            if (result.Count == 0)
                result.Add(text);

            return result;
        }

        #endregion Method: InterpretHtmlTags

        #region Method: RemoveHtmlTags

        /// <summary>
        /// Plain, case-sensitive replacement of each known start and end marker, so "&lt;B&gt;"
        /// stays. Null or empty text is returned as given.
        /// </summary>
        public static string RemoveHtmlTags(string text)
        {
            if (!string.IsNullOrEmpty(text))
            {
                foreach (TagBase tag in Tags)
                {
                    text = text.Replace(tag.TagStart, string.Empty);
                    text = text.Replace(tag.TagEnd, string.Empty);
                }
            }
            return text;
        }

        #endregion Method: RemoveHtmlTags
    }
}
