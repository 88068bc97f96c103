/*
 * Part of the Alvas.Audio stand-in (see README): format conversions. MP3 is decoded by the NLayer
 * package and encoded by Debian's lame program, which gets the raw samples on its standard input.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using NLayer;

namespace Alvas.Audio
{
    public static class AudioCompressionManager
    {
        /// <summary>
        /// Bit rate of the MP3 formats handed out by GetCompatibleFormat, per channel.
        /// </summary>
        private const int Mp3BytesPerSecPerChannel = 8000;

        /// <summary>
        /// 16-bit PCM is passed on as it is; MP3 is decoded to 16-bit PCM of its own channels and
        /// rate. Any other format is not supported.
        /// </summary>
        public static void ToPcm16Bit(IntPtr fromFormat, byte[] fromData, ref IntPtr toFormat, ref byte[] toData)
        {
            WaveFormat from = WaveFormat.Read(fromFormat);
            if (from.FormatTag == WaveFormat.Pcm && from.BitsPerSample == 16)
            {
                toFormat = fromFormat;
                toData = fromData;
                return;
            }

            if (from.FormatTag != WaveFormat.MpegLayer3)
                throw new NotSupportedException("Format tag " + from.FormatTag + " cannot be converted to PCM.");

            using (MpegFile mpeg = new MpegFile(new MemoryStream(fromData)))
            using (MemoryStream pcm = new MemoryStream())
            {
                float[] samples = new float[4096];
                int read;
                while ((read = mpeg.ReadSamples(samples, 0, samples.Length)) > 0)
                {
                    for (int i = 0; i < read; i++)
                    {
                        short value = (short)Math.Max(short.MinValue, Math.Min(short.MaxValue, Math.Round(samples[i] * short.MaxValue)));
                        pcm.WriteByte((byte)value);
                        pcm.WriteByte((byte)(value >> 8));
                    }
                }

                toFormat = WaveFormat.Pcm16(mpeg.Channels, mpeg.SampleRate).ToPointer();
                toData = pcm.ToArray();
            }
        }

        /// <summary>
        /// A format of the given tag with the channels and the rate of the PCM format.
        /// </summary>
        public static IntPtr GetCompatibleFormat(IntPtr pcmFormat, short formatTag)
        {
            WaveFormat pcm = WaveFormat.Read(pcmFormat);
            return new WaveFormat
            {
                FormatTag = formatTag,
                Channels = pcm.Channels,
                SamplesPerSec = pcm.SamplesPerSec,
                AvgBytesPerSec = Mp3BytesPerSecPerChannel * pcm.Channels,
                BlockAlign = 1
            }.ToPointer();
        }

        /// <summary>
        /// Encodes 16-bit PCM as MP3 in the target format's bit rate. The data is always converted
        /// as a whole, so the last argument changes nothing here.
        /// </summary>
        public static byte[] Convert(IntPtr fromFormat, IntPtr toFormat, byte[] data, bool complete)
        {
            WaveFormat from = WaveFormat.Read(fromFormat);
            WaveFormat to = WaveFormat.Read(toFormat);
            if (from.FormatTag != WaveFormat.Pcm || from.BitsPerSample != 16 || to.FormatTag != WaveFormat.MpegLayer3)
                throw new NotSupportedException("Only 16-bit PCM to MP3 is converted.");

            string arguments = string.Format(CultureInfo.InvariantCulture,
                "--quiet -r -s {0} --bitwidth 16 --signed --little-endian -m {1} -b {2} - -",
                from.SamplesPerSec / 1000.0, from.Channels == 1 ? "m" : "j", to.AvgBytesPerSec * 8 / 1000);
            ProcessStartInfo start = new ProcessStartInfo("lame", arguments)
            {
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };

            using (Process lame = Process.Start(start))
            using (MemoryStream mp3 = new MemoryStream())
            {
                Task writing = Task.Run(() =>
                {
                    lame.StandardInput.BaseStream.Write(data, 0, data.Length);
                    lame.StandardInput.Close();
                });
                lame.StandardOutput.BaseStream.CopyTo(mp3);
                writing.Wait();
                lame.WaitForExit();
                if (lame.ExitCode != 0)
                    throw new InvalidOperationException("lame ended with exit code " + lame.ExitCode + ".");
                return mp3.ToArray();
            }
        }
    }
}
