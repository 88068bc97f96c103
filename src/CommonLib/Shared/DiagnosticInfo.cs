using CommonLib.Generics;
using CommonLib.Log;
using System.Windows.Forms;

namespace CommonLib.Shared
{
	public static class DiagnosticInfo
	{
		/// <summary>
		/// Für Logging-Zwecke
		/// </summary>
		public static string UserName { get; set; }

		/// <summary>
		/// Für Logging-Zwecke
		/// </summary>
		public static string UserVorame { get; set; }

		/// <summary>
		/// Für Logging-Zwecke
		/// </summary>
		public static string UserMailAddress { get; set; }

		/// <summary>
		/// Für Logging-Zwecke
		/// </summary>
		public static string LicenceKey { get; set; }

		/// <summary>
		/// Für Logging-Zwecke (Meta-Data)
		/// </summary>
		public static string ProductTitleByDesign { get; set; }

		/// <summary>
		/// Für Logging-Zwecke (Meta-Data)
		/// </summary>
		public static string FullSoftwareVersion { get; set; }

		static DiagnosticInfo()
		{
			UserName = Application.ProductName + " Benutzer";
			UserVorame = string.Empty;
		}

        public static string LoadedAssemblies
		{
			get
			{
				return Helper.GetAllLoadedAssemblies();
			}
		}
	}
}
