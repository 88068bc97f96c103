/*
 * Plays a question's recordings: the MP3 parts come from AudioSupport, become 16-bit PCM, are
 * joined in order and handed to the one player of the process. A part that is missing is left
 * out; when nothing is left, nothing is played.
 */
using System.IO;
using BrariNo;
using Dortetia.Common.Fragen;

namespace Dortetia.Common.Audio
{
    internal static class FLPlayer
    {
        private static readonly FragenPlayerEx Player = new FragenPlayerEx();

        /// <summary>
        /// Whether the number announcement comes before the question.
        /// </summary>
        public static bool PlayQuestionNr { get; set; }

        /// <summary>
        /// Whether the answer announcement comes before the answer.
        /// </summary>
        public static bool PlayStartAnswer { get; set; }

        public static void PlayQuestion(AudioSupport audio)
        {
            Play(GetQuestionAudio(audio, PlayQuestionNr));
        }

        public static void PlayAnswer(AudioSupport audio)
        {
            Play(GetAnswerAudio(audio, PlayStartAnswer));
        }

        public static void PlayQuestionAndAnswer(AudioSupport audio)
        {
            Play(Join(GetQuestionAudio(audio, PlayQuestionNr), GetAnswerAudio(audio, PlayStartAnswer)));
        }

        public static void Stop()
        {
            Player.Stop();
        }

        /// <summary>
        /// The number announcement (when asked for) followed by the question; null when both are
        /// missing.
        /// </summary>
        internal static AudioObject GetQuestionAudio(AudioSupport audio, bool withNumber)
        {
            return Join(withNumber ? Read(audio.GetNumberAsStream()) : null, Read(audio.GetQuestionAsStream()));
        }

        /// <summary>
        /// The answer announcement (when asked for) followed by the answer; null when both are
        /// missing.
        /// </summary>
        internal static AudioObject GetAnswerAudio(AudioSupport audio, bool withStartAnswer)
        {
            return Join(withStartAnswer ? Read(audio.GetStartAnswerAsStream()) : null, Read(audio.GetAnswerAsStream()));
        }

        private static AudioObject Read(Stream mp3)
        {
            if (mp3 == null)
                return null;

            using (mp3)
            {
                return AudioConverter.GetPcm16BitAudioFromMp3(mp3);
            }
        }

        private static AudioObject Join(AudioObject first, AudioObject second)
        {
            if (first == null)
                return second;
            if (second == null)
                return first;
            return AudioConverter.Append(first, second);
        }

        private static void Play(AudioObject audio)
        {
            if (audio == null)
                return;

            Player.AudioToPlay = audio;
            Player.Play();
        }
    }
}
