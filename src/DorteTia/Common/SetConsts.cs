/*
 * Collects the string keys for settings: typefaces of question and answer controls, pauses and
 * number reading for MP3 export, and automatic playback.
 */
namespace Dortetia.Common
{
    public class SetConsts
    {
        /// <summary>
        /// Constants are inlined into calling code, so a changed key only takes effect there after
        /// rebuilding.
        /// </summary>
        public const string FontForFragenCtrl = "SETTING_TypefaceForFragenControls";
        public const string FontForAntwortCtrls = "SETTING_TypefaceForAntwortControls";
        public const string Mp3ExportPauseAfterQ = "SETTING_Mp3ExportPauseAfterQ";
        public const string Mp3ExportPauseAfterA = "SETTING_Mp3ExportPauseAfterA";
        public const string Mp3ExportPlayQuestionNumber = "SETTING_Mp3ExportPlayQuestionNumber";
        public const string Mp3ExportPauseStartAnswer = "SETTING_Mp3ExportPauseStartAnswer";
        public const string AutoPlayQuestion = "SETTING_AutoPlayQuestion";
        public const string AutoPlayAnswer = "SETTING_AutoPlayAnswer";
    }
}
