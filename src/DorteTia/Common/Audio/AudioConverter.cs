/*
 * Converts audio between WAVE, MP3 and 16-bit PCM buffers held in AudioObject (a format pointer
 * plus data bytes), joins PCM buffers and writes an ID3v1 tag into MP3 files. Both decoders read a
 * format and the data from the stream and pass them to AudioCompressionManager.ToPcm16Bit, which
 * fills the output format and bytes through ref parameters. Silence comes from an embedded WAVE
 * resource that is decoded on first use and cached in emptyData. AppendPause and the MP3 decoder's
 * failure path share that cached instance.
 */
using Alvas.Audio;
using CommonLib.Generics;
using CommonLib.Shared;
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;

namespace Dortetia.Common.Audio
{
    internal static class AudioConverter
    {
        /// <summary>
        /// Format tag handed to GetCompatibleFormat so that it picks a target format of that kind
        /// for the PCM source.
        /// </summary>
        private const short WaveFormatMpegLayer3 = 85;

        /// <summary>
        /// Cache behind Pcm16BitEmptyData; it stays null until the property is first read.
        /// </summary>
        private static AudioObject emptyData = null;

        public static AudioObject GetPcm16BitAudioFromWave(Stream wavData)
        {
            WaveReader reader = new WaveReader(wavData);
            IntPtr from = reader.ReadFormat();
            byte[] bufferInput = reader.ReadData();

            IntPtr format = IntPtr.Zero;
            byte[] audioData = null;
            AudioCompressionManager.ToPcm16Bit(from, bufferInput, ref format, ref audioData);

            return new AudioObject(format, audioData);
        }

        public static AudioObject GetPcm16BitAudioFromMp3(Stream mp3Data)
        {
            try
            {
                Mp3Reader reader = new Mp3Reader(mp3Data);
                IntPtr from = reader.ReadFormat();
                byte[] bufferInput = reader.ReadData();

                IntPtr format = IntPtr.Zero;
                byte[] audioData = null;
                AudioCompressionManager.ToPcm16Bit(from, bufferInput, ref format, ref audioData);

                return new AudioObject(format, audioData);
            }
            catch (Exception ex)
            {
                // Any decoding error is logged and printed, and the caller gets the shared silence
                // buffer instead of an exception.
                string msg = "GetPcm16BitAudioFromMp3: Mp3-Stream kann nicht in Pcm-Format konvertiert werden!\r\n" + ex;
                Logging.LogMessage(msg);
                Console.WriteLine(msg);
                return Pcm16BitEmptyData;
            }
        }

        /// <summary>
        /// Concatenates the raw bytes and gives the result audio1's format, so audio2 must already
        /// be in that format or its bytes are misread. Neither argument is changed.
        /// </summary>
        public static AudioObject Append(AudioObject audio1, AudioObject audio2)
        {
            List<byte> temp = new List<byte>();
            temp.AddRange(audio1.Data);
            temp.AddRange(audio2.Data);
            return new AudioObject(audio1.Format, temp.ToArray());
        }

        /// <summary>
        /// Appends the silence buffer once per requested second. For zero or negative seconds the
        /// same object is returned unchanged. Example: seconds = 3 adds three copies after audio's
        /// bytes.
        /// </summary>
        public static AudioObject AppendPause(AudioObject audio, int seconds)
        {
            if (seconds > 0)
            {
                List<byte> temp = new List<byte>();
                temp.AddRange(audio.Data);
                for (int i = 0; i < seconds; i++)
                {
                    temp.AddRange(Pcm16BitEmptyData.Data);
                }

                audio = new AudioObject(audio.Format, temp.ToArray());
            }

            return audio;
        }

        public static AudioObject Pcm16BitEmptyData
        {
            get
            {
                if (emptyData == null)
                {
                    // Decoded through GetPcm16BitAudioFromWave, so the silence is in the same
                    // 16-bit PCM form that callers append it to.
                    emptyData = GetPcm16BitAudioFromWave(Assembly.GetExecutingAssembly().GetManifestResourceStream("Dortetia.Common.Audio.EmptyWav1Sec.wav"));
                }
                return emptyData;
            }
        }

        public static AudioObject GetMp3AudioFromPcm16Bit(AudioObject audioPcm16)
        {
            return GetMp3AudioFromPcm16Bit(audioPcm16, null);
        }

        /// <summary>
        /// With a window, the one-argument overload is first run on that window's dispatcher
        /// thread. If it returns null through its own failure path, the code falls through and
        /// retries on the calling thread, where an exception is now rethrown rather than swallowed.
        /// Without a window, failures are logged and null is returned.
        /// </summary>
        public static AudioObject GetMp3AudioFromPcm16Bit(AudioObject audioPcm16, Window win)
        {
            if (win != null)
            {
                Func<AudioObject, AudioObject> func = GetMp3AudioFromPcm16Bit;
                object x = win.Dispatcher.Invoke(func, audioPcm16);
                if (x != null)
                    return x as AudioObject;
                // Wenn das nicht klappt dann mit aktuellen Thread probieren ....
            }


            try
            {
                IntPtr from = audioPcm16.Format;
                byte[] buffer = audioPcm16.Data;

                IntPtr to = Alvas.Audio.AudioCompressionManager.GetCompatibleFormat(from, WaveFormatMpegLayer3);
                byte[] compressed = Alvas.Audio.AudioCompressionManager.Convert(from, to, buffer, true);
                return new AudioObject(to, compressed);
            }
            catch (Exception ex)
            {
                Logging.LogMessage(ex);
                if (win != null)
                    throw;
                else
                    return null;
            }
        }

        /// <summary>
        /// Tags an existing MP3 file in place. A missing file is ignored and every exception is
        /// swallowed, so the caller gets no sign of failure. The tag's year is the current year at
        /// the time of the call.
        /// </summary>
        public static void WriteId3TagToMp3File(string filePath, string mp3Titel)
        {
            try
            {
                if (File.Exists(filePath))
                {
                    using (Stream mp3File = File.Open(filePath, FileMode.Open, FileAccess.ReadWrite))
                    {
                        Mp3ReadWriter writer = new Mp3ReadWriter(mp3File);
                        writer.WriteID3v1Tag(null);
                        ID3v1 v1 = new ID3v1();
                        v1.Title = mp3Titel;
                        v1.Year = DateTime.Now.Year.ToString();
                        v1.Genre = Genre.Speech;
                        v1.Album = DiagnosticInfo.ProductTitleByDesign;
                        v1.Artist = "Elsarix Software";
                        v1.Comment = "Nur für eigenen Gebrauch!";
                        writer.WriteID3v1Tag(v1);
                    }
                }
            }
            catch { }
        }
    }
}
