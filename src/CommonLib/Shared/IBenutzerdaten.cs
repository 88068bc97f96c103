/*
 * Reads typed values by key, optionally with a default, and saves objects by key.
 */
namespace CommonLib.Shared {
  public interface IBenutzerdaten {
    T GetDaten<T>(string keyName, T defaultWert);
    T GetDaten<T>(string keyName);
    void SaveDaten(string keyName, object daten);
  }
}
