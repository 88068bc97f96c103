/*
 * Part of the Alvas.Audio stand-in (see README): reads an MP3 stream; the format is the one of its
 * first MPEG frame, found by the NLayer decoder.
 */
using System;
using System.IO;
using NLayer;

namespace Alvas.Audio
{
    public class Mp3Reader
    {
        private readonly byte[] data;

        public Mp3Reader(Stream stream)
        {
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            this.data = copy.ToArray();
        }

        /// <summary>
        /// NLayer throws InvalidDataException when the stream holds no MPEG audio.
        /// </summary>
        public IntPtr ReadFormat()
        {
            using (MpegFile mpeg = new MpegFile(new MemoryStream(this.data)))
            {
                return new WaveFormat
                {
                    FormatTag = WaveFormat.MpegLayer3,
                    Channels = (short)mpeg.Channels,
                    SamplesPerSec = mpeg.SampleRate,
                    BlockAlign = 1
                }.ToPointer();
            }
        }

        public byte[] ReadData()
        {
            return this.data;
        }
    }
}
