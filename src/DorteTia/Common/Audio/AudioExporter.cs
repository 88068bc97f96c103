/*
 * Writes the recordings of a catalogue as MP3 files, one a question or, when asked for, one for
 * the question and one for the answer: the question (with its number announcement when asked
 * for), a pause, the answer announcement and the answer, and a second pause. The parts are joined
 * as FLPlayer joins them for playing.
 */
using System.IO;
using System.Windows;
using Dortetia.Common.Fragen;

namespace Dortetia.Common.Audio
{
    public class AudioExporter
    {
        private readonly FragenKatalog katalog;
        private readonly Window window;

        /// <summary>
        /// With a window, the MP3 conversion runs on its dispatcher; null converts on the calling
        /// thread.
        /// </summary>
        public AudioExporter(FragenKatalog katalog, Window window)
        {
            this.katalog = katalog;
            this.window = window;
        }

        public bool PlayQNumber { get; set; }

        /// <summary>
        /// Seconds of silence after the question.
        /// </summary>
        public int PauseAfterQ { get; set; }

        /// <summary>
        /// Seconds of silence after the answer.
        /// </summary>
        public int PauseAfterA { get; set; }

        /// <summary>
        /// True (the default) writes question and answer into one file; false writes each into a
        /// file of its own.
        /// </summary>
        public bool AsSingleFile { get; set; } = true;

        /// <summary>
        /// Questions without both a question and an answer recording are left out. Each file is
        /// named by the question's four-digit number, 0007.mp3 for question 7; as separate files,
        /// 0007_1.mp3 holds the question and 0007_2.mp3 the answer.
        /// </summary>
        public void Export(string folder)
        {
            foreach (IFrageBase frage in this.katalog.AlleFragen)
            {
                AudioSupport audio = frage.SprachAusgabe;
                if (audio == null || !audio.IsAllAvailable)
                    continue;

                AudioObject frageAudio = AudioConverter.AppendPause(FLPlayer.GetQuestionAudio(audio, this.PlayQNumber), this.PauseAfterQ);
                AudioObject antwortAudio = AudioConverter.AppendPause(FLPlayer.GetAnswerAudio(audio, true), this.PauseAfterA);
                string nummer = frage.Nummer.ToString("D4");
                if (this.AsSingleFile)
                {
                    this.WriteMp3(Path.Combine(folder, nummer + ".mp3"), AudioConverter.Append(frageAudio, antwortAudio), "Frage " + nummer);
                }
                else
                {
                    this.WriteMp3(Path.Combine(folder, nummer + "_1.mp3"), frageAudio, "Frage " + nummer);
                    this.WriteMp3(Path.Combine(folder, nummer + "_2.mp3"), antwortAudio, "Antwort " + nummer);
                }
            }
        }

        /// <summary>
        /// Nothing is written when the conversion fails.
        /// </summary>
        private void WriteMp3(string filePath, AudioObject audioPcm16, string mp3Titel)
        {
            AudioObject mp3 = AudioConverter.GetMp3AudioFromPcm16Bit(audioPcm16, this.window);
            if (mp3 == null)
                return;

            File.WriteAllBytes(filePath, mp3.Data);
            AudioConverter.WriteId3TagToMp3File(filePath, mp3Titel);
        }
    }
}
