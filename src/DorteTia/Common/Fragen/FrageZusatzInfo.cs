/*
 * Immutable description of an extra information item for a question: a title, a source string and
 * an icon kind. IsDefault stays false unless the four-argument constructor sets it.
 */
namespace Dortetia.Common.Fragen
{
    public class FrageZusatzInfo
    {
        public FrageZusatzInfo(string a_titel, string a_source, eFrageZusatzInfoIcon a_icon)
        {
            Titel = a_titel;
            Source = a_source;
            Icon = a_icon;
        }

        public FrageZusatzInfo(string a_titel, string a_source, eFrageZusatzInfoIcon a_icon, bool a_isDefault)
            : this (a_titel, a_source, a_icon)
        {
            IsDefault = a_isDefault;
        }

        public eFrageZusatzInfoIcon Icon { get; private set; }
        public string Titel { get; private set; }
        public string Source { get; private set; }        
        public bool IsDefault { get; private set; }
    }
}
