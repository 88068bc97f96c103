/*
 * Pairs the text to search for with the fields to search in.
 */
namespace Dortetia.Common.Suche
{
    public struct FLSearchDefinition
    {
        public eSearchField Fields { get; set; }
        public string SearchString { get; set; }        
    }
}
