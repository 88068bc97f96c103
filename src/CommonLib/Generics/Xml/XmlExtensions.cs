using System.Xml.Linq;

namespace CommonLib.Generics.Xml
{
	public static class XmlExtensions
	{
		/// <summary>
		/// default value if element is null
		/// </summary>
		/// <param name="element"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		public static string GetValueOrDefault(this XElement element, string defaultValue)
		{
			return element == null ? defaultValue : element.Value;
		}

		/// <summary>
		/// default value if attribute is null
		/// </summary>
		/// <param name="attribute"></param>
		/// <param name="defaultValue"></param>
		/// <returns></returns>
		public static string GetValueOrDefault(this XAttribute attribute, string defaultValue)
		{
			return attribute == null ? defaultValue : attribute.Value;
		}

		public static string GetValue(this XAttribute attribute)
		{
			return attribute?.Value;
		}
	}
}
