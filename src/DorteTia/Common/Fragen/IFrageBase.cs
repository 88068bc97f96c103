/*
 * Defines the contract a question object meets: read-only data such as its row, number, points,
 * topic, texts and pictures, settable enabled/actual/selected flags, and a control mode that
 * SetControlMode changes and CurrentControlMode reports. It also carries user-input state and
 * extra-info entries, and sits beside an icon enum for those entries.
 */
using DorteTia.Auswahldefinition;
using DorteTia.Benutzer;
using Dortetia.Common.Media;
using System;
using System.Collections.Generic;
using System.Data;

namespace Dortetia.Common.Fragen {
  public enum eFragenControlMode {
    Undefined,
    ShowQuestion,
    ShowQuestionWithAnswer,
    /// <summary>
    /// Asking modes start at 10, so the next two are 11 and 12, apart from the display modes 0 to
    /// 2.
    /// </summary>
    AskQuestionForInput = 10,
    AskQuestionForCorrecting,
    AskQuestionIsCorrected
 }

  /// <summary>
  /// Extends IDisposable, so whoever holds a question should dispose it.
  /// </summary>
  public interface IFrageBase : IDisposable {
    System.Data.DataRow DataRow { get; }
    int Nummer { get; }
    int Punkte { get; }
    string Thema { get; }
    DorteTia.Auswahldefinition.eFragentyp Fragentyp { get; }
    string AufgabenStellungText { get; }
    string SplittedText { get; }
    Dortetia.Common.Media.IBildInfos AufgabenBilder { get; }
    Dortetia.Common.Media.IBildInfos AntwortBilder { get; }
    bool IsEnabled { set; get; }
    bool IsActual { set; get; }
    bool IsSelected { set; get; }
    eKenntnisstand CurrentKenntnisStand { get; }
    eFragenControlMode CurrentControlMode { get; }
    void SetControlMode(eFragenControlMode mode);
    AudioSupport SprachAusgabe { get; }

    FragenInfo FragenInfo { get; }

    bool IsCorrected { get; }

    void ClearUserInput();

    bool IsDatenEingegeben { get; }
    bool IsDatenVorhanden { get; }
    List<FrageZusatzInfo> ZusatzInfos { get; }
    bool IsRichtigBeantwortet { get; }
  }

	public enum eFrageZusatzInfoIcon
  {
    None,
    Info,
    Picture,
    ExternalLink,
    Paragraph
  }
}
