/*
 * Adds a query direction to the question contract for vocabulary items.
 */
using Dortetia.Common.Media;
using System;

namespace Dortetia.Common.Fragen {
  public interface IVokabel : IFrageBase, IDisposable {
    DorteTia.Auswahldefinition.eAbfrageRichtung Richtung { get; }
  }
}
