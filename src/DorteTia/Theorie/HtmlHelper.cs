/*
 * Converts German umlauts and ß to their HTML named entities and back, and turns HTML text or
 * files into plain text by dropping everything between angle brackets. GetHtmlFileContent reads a
 * file, ignoring any '#' fragment, and decodes those entities. GetPartFromHtmlWithoutTags then
 * cuts out the text following a named anchor, and GetHtmlFilePartWithoutTags chains the two.
 * ConvertLinkSource turns Windows paths into either a full path or a file URL on the local host.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;


namespace Dortetia.Theorie
{
    public static class HtmlHelper
    {
        #region Felder

        /// <summary>
        /// Maps each character to its entity; both directions use this table, so only these seven
        /// entities are decoded back.
        /// </summary>
        private static Dictionary<string, string> s_umlaute;

        #endregion

        #region Konstruktoren

        static HtmlHelper()
        {
            s_umlaute = new Dictionary<string, string>();
            s_umlaute.Add("Ä", "&Auml;");
            s_umlaute.Add("Ö", "&Ouml;");
            s_umlaute.Add("Ü", "&Uuml;");
            s_umlaute.Add("ä", "&auml;");
            s_umlaute.Add("ö", "&ouml;");
            s_umlaute.Add("ü", "&uuml;");
            s_umlaute.Add("ß", "&szlig;");
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Edits the builder in place; the string overload wraps it.
        /// </summary>
        public static void ReplaceUmlaute(StringBuilder a_html)
        {
            foreach (KeyValuePair<string, string> item in s_umlaute)
            {
                a_html.Replace(item.Key, item.Value);
            }
        }

        public static string ReplaceUmlaute(string a_html)
        {
            StringBuilder sb = new StringBuilder(a_html);
            ReplaceUmlaute(sb);
            return sb.ToString();
        }

        public static void ReplaceUmlauteBack(StringBuilder a_html)
        {
            foreach (KeyValuePair<string, string> item in s_umlaute)
            {
                // Matching is case-sensitive, so a differently cased entity such as &AUML; is left
                // as it is.
                a_html.Replace(item.Value, item.Key);
            }
        }

        public static string ReplaceUmlauteBack(string a_html)
        {
            StringBuilder sb = new StringBuilder(a_html);
            ReplaceUmlauteBack(sb);
            return sb.ToString();
        }

        public static string GetHtmlFileWithoutTags(string a_filename)
        {
            using (StreamReader reader = new StreamReader(a_filename))
                return GetHtmlWithoutTags(reader.ReadToEnd());
        }

        public static string GetHtmlWithoutTags(string a_html)
        {
            StringBuilder builder = new StringBuilder();
            bool insideTag = false;

            // Every '<' opens a tag and every '>' closes one, with no regard for quotes or
            // comments; a '>' outside a tag is dropped, and text after an unclosed '<' is lost.
            // Entities other than the umlauts, such as &amp;, stay encoded.
            foreach (char ch in a_html)
            {
                if (ch == '<')
                    insideTag = true;
                else if (ch == '>')
                    insideTag = false;
                else if (!insideTag)
                    builder.Append(ch);
            }

            ReplaceUmlauteBack(builder);
            return builder.ToString();
        }

        public static string GetHtmlFileContent(string a_filename)
        {
            // The fragment names a part inside the file, so only the path before '#' is opened.
            if (a_filename.Contains("#"))
            {
                a_filename = a_filename.Substring(0, a_filename.IndexOf('#'));
            }

            StringBuilder builder = new StringBuilder();

            // A missing file yields an empty string rather than an exception.
            if (File.Exists(a_filename))
            {
                using (StreamReader reader = new StreamReader(a_filename))
                {
                    // Lines are re-joined with Environment.NewLine, so the original line endings
                    // are not kept.
                    while (!reader.EndOfStream)
                        builder.AppendLine(reader.ReadLine());
                }
            }

            ReplaceUmlauteBack(builder);
            return builder.ToString();
        }

        public static string GetHtmlFilePartWithoutTags(string a_filename, string a_part)
        {
            // The fragment of the file name is dropped here; the part to extract is passed
            // separately as a_part.
            return GetPartFromHtmlWithoutTags(GetHtmlFileContent(a_filename), a_part);
        }

        public static string ConvertLinkSource(string a_linksource, bool useBrowserCompatibility)
        {
            /*
             * ungültig
             * %                 characters are not valid unless this is the beginning of a valid escape sequence.           http://msdn.microsoft.com/de-de/library/z92s53zk.aspx
             * "                 characters are not valid unless they are translated into the form of escape characters."     http://msdn.microsoft.com/de-de/library/z92s53zk.aspx
             * " zulässig
             * ( ) bzw. %28 %29 characters are invalid unless the o puts backslashes before them."                            http://forums.adobe.com/thread/440510?tstart=0
             */
            
            // von "C:\src\_JALLERIX\srcTheke\_5.7\x32\FSWLToolsBin\WAWStart.htm" zu "file://127.0.0.1/C$/src/_JALLERIX/srcTheke/_5.7/x32/FSWLToolsBin/WAWStart.htm"

            string result;
            // Only strings containing a backslash are treated as Windows paths; URLs and
            // forward-slash paths pass through unchanged.
            if (a_linksource.Contains("\\"))
            result = (useBrowserCompatibility) ? Path.GetFullPath(a_linksource) : CorrectUrl(a_linksource);
            else result = a_linksource;
            return result;
        }

        public static string GetPartFromHtmlWithoutTags(string a_htmlContent, string a_part)
        {
            // The whole content is lower-cased for the case-insensitive search, so the returned
            // text is lower-case as well.
            a_htmlContent = a_htmlContent.ToLower();
            string searchString = string.Format(" name=\"{0}\"", a_part.TrimStart('#').ToLower());                        

            int pos = a_htmlContent.IndexOf(searchString);
            if (pos < 0)
                return string.Empty;
            pos += searchString.Length;
            StringBuilder builder = new StringBuilder();
            // The match lies inside the anchor's start tag, so reading begins in tag mode and
            // skips up to that tag's '>'.
            bool insideTag = true;

            for (int i = pos; i < a_htmlContent.Length; i++)
            {
                bool found = false;

                switch (a_htmlContent[i])
                {

                    case '<':
                        insideTag = true;
                        // Stops at a four-character tag starting with h, such as <h2> or <hr>;
                        // closing tags begin with '/' and do not stop it. Example: <a
                        // name="x"></a>Text<h2> yields "text".
                        if (a_htmlContent[i + 1] == 'h' && a_htmlContent[i + 3] == '>')
                            found = true;
                        break;
                    case '>':
                        insideTag = false;
                        break;
                    default:
                        if (!insideTag)
                            builder.Append(a_htmlContent[i]);
                        break;
                }

                if (found)
                    break;
            }

            return builder.ToString();
        }

        private static string CorrectUrl(string a_url)
        {
            string result = a_url.Replace(@":\", @"$/");
            result = @"file://127.0.0.1/" + result;
            result = result.Replace(@"\", @"/");
            return result;
        }
        #endregion
    }
}
