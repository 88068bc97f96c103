/*
 * Disposable picture collection exposing all entries, a presence flag, and the first entry and
 * image.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace Dortetia.Common.Media {
  public interface IBildInfos : IDisposable {
    List<BildInfo> AlleBilder { get; }
    bool Vorhanden { get; }
    BildInfo First { get; }
    BitmapImage FirstImage { get; }
    bool ShowInWindow { get; }
  }
}
