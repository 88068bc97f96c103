/*
 * Holds one key-name constant whose value equals its own name.
 */
namespace Dortetia.Common.Benutzer {
  public static class BenutzerDefines {
    public const string Statistik_AuswertungsstandListe = "Statistik_AuswertungsstandListe";
  }
}
