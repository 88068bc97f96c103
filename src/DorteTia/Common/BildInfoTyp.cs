namespace Dortetia.Common {
  /// <summary>
  /// Standard comes first, so it is the default value 0.
  /// </summary>
  public enum BildInfoTyp {
    Standard, // Frage Antwortbild ohne besondere Aufgabe
    Karte, // Bild ist selber Karte
    Kartenloesung, // Bild ist Kartenlösung
    Anhang, // Bild ist Anhang
  }
}
