/*
 * Checks which recordings the audio classes play and in what order by comparing the byte length of
 * each played WAV file with the 16-bit PCM length of the expected MP3 files. The constructor
 * points the player's output folder (the variable named by PlayerEx.WavDirVariable) at a new
 * temporary folder for each test instance. Abgespielt reads that folder back, sorted by file name,
 * with the 44-byte header taken off each file. Dispose stops the player, turns the vocabulary mode
 * off, clears the variable and deletes the folder, because all of these are process-wide.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Alvas.Audio;
using BrariNo;
using Dortetia.Common.Audio;
using Dortetia.Common.Fragen;
using DorteTia.Auswahldefinition;
using DorteTia.Benutzer;
using QuizExample;
using Xunit;

namespace DorteTia.Tests
{
    /// <summary>
    /// The recordings lie in AudioSupport beside the tests; the stand-in of the sound device writes
    /// what it plays as WAV files into a folder of each test.
    /// </summary>
    public class AudioTests : IDisposable
    {
        /// <summary>
        /// Size of a canonical RIFF/WAVE header for plain PCM, so a played file of 44 + n bytes
        /// holds n bytes of audio.
        /// </summary>
        private const int WaveHeaderLength = 44;

        /// <summary>
        /// xUnit builds a new instance for each test, so the GUID gives every test a folder of its
        /// own.
        /// </summary>
        private readonly string abgespielt = Path.Combine(Path.GetTempPath(), "abgespielt-" + Guid.NewGuid().ToString("N"));
        private readonly Benutzerdaten daten = new Benutzerdaten();

        public AudioTests()
        {
            // Set before anything plays, so every play of this test lands in its own folder.
            Environment.SetEnvironmentVariable(PlayerEx.WavDirVariable, this.abgespielt);
        }

        public void Dispose()
        {
            // Stops any play that is still running before the folder is deleted below.
            FLPlayer.Stop();
            // Resets the static flag that the vocabulary test turns on, so later tests don't
            // inherit it.
            AudioSupport.IsVokabelMode = false;
            Environment.SetEnvironmentVariable(PlayerEx.WavDirVariable, null);
            if (Directory.Exists(this.abgespielt))
                Directory.Delete(this.abgespielt, true);
        }

        /// <summary>
        /// A sample question that also carries a query direction, which AudioSupportVokabel uses to
        /// choose between the VE and VD recordings.
        /// </summary>
        private class Vokabel : BeispielFrage, IVokabel
        {
            public Vokabel(int nummer, eAbfrageRichtung richtung, FragenInfo info)
                : base(nummer, string.Empty, 1, info)
            {
                this.Richtung = richtung;
            }

            public eAbfrageRichtung Richtung { get; private set; }
        }

        /// <summary>
        /// The recordings follow the question number: 1 gives 0001B.mp3 for the question, with
        /// Zusatz/0001Ansage.mp3 as its announcement.
        /// </summary>
        private AudioSupport Audio(int nummer)
        {
            return new BeispielFrage(nummer, string.Empty, 1, this.daten.GetFragenInfo(nummer)).SprachAusgabe;
        }

        /// <summary>
        /// Length of the 16-bit PCM of the named recordings together.
        /// </summary>
        private static int PcmLaenge(params string[] aufnahmen)
        {
            // Sums the PCM byte counts of all the named files, so several recordings joined into
            // one play compare by their total length.
            int laenge = 0;
            foreach (string aufnahme in aufnahmen)
            {
                using (Stream mp3 = File.OpenRead(Path.Combine(AudioSupport.AudioDirPath, aufnahme)))
                {
                    laenge += AudioConverter.GetPcm16BitAudioFromMp3(mp3).Data.Length;
                }
            }
            return laenge;
        }

        /// <summary>
        /// Length of the audio data of each play, in order.
        /// </summary>
        private int[] Abgespielt()
        {
            // If nothing has been played yet, the folder doesn't exist, and the result is an empty
            // array rather than an exception.
            if (!Directory.Exists(this.abgespielt))
                return new int[0];
            // The assertions take the order of the file names as the order of the plays;
            // subtracting the header makes each length comparable with PcmLaenge.
            return Directory.GetFiles(this.abgespielt).OrderBy(f => f).Select(f => (int)new FileInfo(f).Length - WaveHeaderLength).ToArray();
        }

        [Fact]
        public void PlayQuestion_plays_the_number_announcement_only_when_asked()
        {
            AudioSupport audio = this.Audio(1);
            Assert.True(audio.IsAllAvailable);
            // With true, the announcement goes in front of 0001B.mp3 in the same play; with false
            // only 0001B.mp3 plays, so two files are expected.
            audio.PlayQuestion(true);
            audio.PlayQuestion(false);

            Assert.Equal(new[] { PcmLaenge("Zusatz/0001Ansage.mp3", "0001B.mp3"), PcmLaenge("0001B.mp3") }, this.Abgespielt());
        }

        [Fact]
        public void PlayAnswer_plays_the_answer_announcement_and_the_answer()
        {
            // The answer announcement and the recording 0002O.mp3 come out as one play.
            this.Audio(2).PlayAnswer(true);

            Assert.Equal(new[] { PcmLaenge("Zusatz/Antwort.mp3", "0002O.mp3") }, this.Abgespielt());
        }

        [Fact]
        public void PlayQuestionAndAnswer_plays_all_parts_in_one()
        {
            // The announcement, the question 0003B.mp3 and the answer 0003O.mp3 are joined into a
            // single file.
            this.Audio(3).PlayQuestionAndAnswer(true, false);

            Assert.Equal(new[] { PcmLaenge("Zusatz/0003Ansage.mp3", "0003B.mp3", "0003O.mp3") }, this.Abgespielt());
        }

        [Fact]
        public void AudioSupportVokabel_chooses_its_files_by_direction()
        {
            // Turned on for this test only; Dispose turns it off again.
            AudioSupport.IsVokabelMode = true;
            new AudioSupportVokabel(new Vokabel(1, eAbfrageRichtung.EnglischDeutsch, this.daten.GetFragenInfo(1))).PlayQuestion(true);
            new AudioSupportVokabel(new Vokabel(1, eAbfrageRichtung.DeutschEnglisch, this.daten.GetFragenInfo(1))).PlayQuestion(true);

            Assert.Equal(new[] { PcmLaenge("0001VE.mp3"), PcmLaenge("0001VD.mp3") }, this.Abgespielt());
            // The two recordings differ in length, so the first assertion really does tell the two
            // directions apart.
            Assert.NotEqual(PcmLaenge("0001VE.mp3"), PcmLaenge("0001VD.mp3"));
        }

        [Fact]
        public void A_missing_question_file_plays_nothing()
        {
            AudioSupport audio = this.Audio(5);
            // Question 5 has no question recording, so PlayQuestion writes no file at all.
            Assert.False(audio.IsQuestionAvailable);
            audio.PlayQuestion(true);

            Assert.Empty(this.Abgespielt());
        }

        [Fact]
        public void A_broken_mp3_plays_one_second_of_silence()
        {
            this.Audio(9).PlayQuestion(false);

            Assert.Equal(new[] { AudioConverter.Pcm16BitEmptyData.Data.Length }, this.Abgespielt());
            // 44100 bytes is one second at 22050 samples per second with 2 bytes per sample.
            Assert.Equal(22050 * 2, AudioConverter.Pcm16BitEmptyData.Data.Length);
        }

        [Fact]
        public void FragenPlayerEx_pauses_resumes_stops_and_ends_by_itself()
        {
            var player = new FragenPlayerEx();
            // Silence with a pause appended is long enough that the player is still playing while
            // the states are checked.
            player.AudioToPlay = AudioConverter.AppendPause(AudioConverter.Pcm16BitEmptyData, 2);
            Assert.Equal(PlayerState.Initial, player.State);

            player.Play();
            Assert.Equal(PlayerState.Play, player.State);
            player.Pause();
            Assert.Equal(PlayerState.Pause, player.State);
            player.Play();
            Assert.Equal(PlayerState.Play, player.State);
            player.Stop();
            // Stop goes back to Initial; there is no separate stopped state.
            Assert.Equal(PlayerState.Initial, player.State);

            player.AudioToPlay = AudioConverter.Pcm16BitEmptyData;
            player.Play();
            Assert.Equal(PlayerState.Play, player.State);
            // Polls up to 50 times at 100 ms, about five seconds in all, for the one-second clip
            // to end and the state to fall back to Initial by itself.
            for (int i = 0; i < 50 && player.State != PlayerState.Initial; i++)
                Thread.Sleep(100);
            Assert.Equal(PlayerState.Initial, player.State);
        }
    }
}
