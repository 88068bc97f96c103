/*
 * Flag enum selecting searched fields; values combine bitwise, e.g. Fragen | Themen gives 9.
 */
namespace Dortetia.Common.Suche {
  using System;
  
  [Flags]
  public enum eSearchField {
    Keine = 0,
    Fragen = 1,
    RichtigeAntworten = 2,
    FalscheAntworten = 4,
    Themen = 8,
    Deutsch = 1024,
    Englisch = 2048,
    DeutschBeispiel = 4096, // Vokabelspezifisch
    EnglischBeispiel = 8192, // Vokabelspezifisch
  }
}
