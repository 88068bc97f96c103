/*
 * Part of the Alvas.Audio stand-in (see README): reads the format and the samples of a WAV stream.
 */
using System;
using System.IO;

namespace Alvas.Audio
{
    public class WaveReader
    {
        private readonly WaveFormat format;
        private readonly byte[] data;

        public WaveReader(Stream stream)
        {
            this.format = WaveFormat.ReadWave(stream, out this.data);
        }

        public IntPtr ReadFormat()
        {
            return this.format.ToPointer();
        }

        public byte[] ReadData()
        {
            return this.data;
        }
    }
}
