using System;

namespace DorteTia.Auswahldefinition {
  public enum eAbfrageRichtung { Undefiniert, EnglischDeutsch, DeutschEnglisch }

  public enum eAuswahlModus {
    keineAuswahl, // noch nicht initialisierter Zustand
    NachThemen, // Über Themen-Bereiche (alle Themen Fragen, Liste von Themen, oder nur ein Thema)
    NachFrageNr, // Start-, Ende- , Anzahl Fragen-Nummer
    NachPruefungNr, // Pruefungnummer, alternativ For-Pruefung benutzen
    NachFragenNrListe, // Liste von Fragen-Nummern wie 1,2,3,11,12,13,14,15
  }
  public enum eFragenform { Standard, ImmerFreitext, MultipleChoice }
  public enum eFragentyp {
    /// <summary>
    /// Numbering starts at 1, so default value 0 is no named type.
    /// </summary>
    FreiText = 1,
    FreiTextKonkret = 2,
    SingleChoice = 3,
    MultipleChoice = 4,
    Vokabel = 5,
  }
  /// <summary>
  /// Values match the bits of eKenntnisstandAuswahl, so a level can be cast and tested against a
  /// selection.
  /// </summary>
  public enum eKenntnisstand { Undefiniert = 0, Unbekannt = 1, Falsch = 2, GehtSo = 4, Gut = 8 }
  [Flags]
  public enum eKenntnisstandAuswahl { Undefiniert = 0, Unbekannt = 1, Falsch = 2, GehtSo = 4, Gut = 8 , AlleFragen = Unbekannt + Falsch + GehtSo + Gut}
  public enum eReihenfolge { Vorwaerts, Rueckwaerts, Zufaellig }
  public enum eWiederholung { NichtWiederholen, EinmalWiederholen, ZweimalWiederholen, WiederholenBisGekonnt }
}
