using Dortetia.Common.Design;
using System.Windows;
using System.Windows.Media.Imaging;

namespace Dortetia.Common.Design {
  /// <summary>
  /// Interface für die Darstellung von DorteTia-Produkten (JALLERIXVokabel, JALLERIXFahrschule)
  /// </summary>
  public interface IKundenDesign {
    /// <summary>
    /// DesignDaten is the only settable member here.
    /// </summary>
    DesignDataPackage DesignDaten { get; set; }
    string ProductName { get; }
    string WebAddress { get; }
    string KontaktLink { get; }
    Splash Splash { get; }
    Window AboutDialog { get; }
    BitmapFrame AppIcon { get; }
  }
}
