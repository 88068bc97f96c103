/*
 * Part of the Alvas.Audio stand-in (see README): the WAVEFORMATEX header that the library hands
 * around as a pointer to unmanaged memory, and the RIFF/WAVE file layout.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Alvas.Audio
{
    [StructLayout(LayoutKind.Sequential, Pack = 2)]
    internal struct WaveFormat
    {
        public const short Pcm = 1;
        public const short MpegLayer3 = 85;

        public short FormatTag;
        public short Channels;
        public int SamplesPerSec;
        public int AvgBytesPerSec;
        public short BlockAlign;
        public short BitsPerSample;
        public short Size;

        public static WaveFormat Pcm16(int channels, int samplesPerSec)
        {
            return new WaveFormat
            {
                FormatTag = Pcm,
                Channels = (short)channels,
                SamplesPerSec = samplesPerSec,
                AvgBytesPerSec = samplesPerSec * channels * 2,
                BlockAlign = (short)(channels * 2),
                BitsPerSample = 16
            };
        }

        public static WaveFormat Read(IntPtr format)
        {
            if (format == IntPtr.Zero)
                throw new ArgumentNullException(nameof(format));
            return (WaveFormat)Marshal.PtrToStructure(format, typeof(WaveFormat));
        }

        /// <summary>
        /// Copies the header to unmanaged memory, which the caller keeps for as long as it uses it.
        /// </summary>
        public IntPtr ToPointer()
        {
            IntPtr result = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(WaveFormat)));
            Marshal.StructureToPtr(this, result, false);
            return result;
        }

        /// <summary>
        /// Reads the "fmt " and "data" chunks of a RIFF/WAVE stream.
        /// </summary>
        public static WaveFormat ReadWave(Stream stream, out byte[] data)
        {
            BinaryReader reader = new BinaryReader(stream);
            if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "RIFF")
                throw new InvalidDataException("No RIFF header.");
            reader.ReadInt32();
            if (Encoding.ASCII.GetString(reader.ReadBytes(4)) != "WAVE")
                throw new InvalidDataException("No WAVE header.");

            WaveFormat? format = null;
            data = null;
            while (data == null)
            {
                string id = Encoding.ASCII.GetString(reader.ReadBytes(4));
                int size = reader.ReadInt32();
                byte[] chunk = reader.ReadBytes(size);
                if (chunk.Length < size)
                    throw new EndOfStreamException("Chunk " + id + " is cut off.");
                if ((size & 1) == 1 && stream.Position < stream.Length)
                    reader.ReadByte();

                if (id == "fmt ")
                {
                    byte[] header = new byte[Marshal.SizeOf(typeof(WaveFormat))];
                    Array.Copy(chunk, header, Math.Min(chunk.Length, header.Length));
                    GCHandle handle = GCHandle.Alloc(header, GCHandleType.Pinned);
                    try
                    {
                        format = Read(handle.AddrOfPinnedObject());
                    }
                    finally
                    {
                        handle.Free();
                    }
                }
                else if (id == "data")
                {
                    data = chunk;
                }
            }

            if (format == null)
                throw new InvalidDataException("No fmt chunk before the data.");
            return format.Value;
        }

        public void WriteWave(Stream stream, byte[] data)
        {
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(Encoding.ASCII.GetBytes("RIFF"));
            writer.Write(36 + data.Length);
            writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
            writer.Write(16);
            writer.Write(FormatTag);
            writer.Write(Channels);
            writer.Write(SamplesPerSec);
            writer.Write(AvgBytesPerSec);
            writer.Write(BlockAlign);
            writer.Write(BitsPerSample);
            writer.Write(Encoding.ASCII.GetBytes("data"));
            writer.Write(data.Length);
            writer.Write(data);
            writer.Flush();
        }
    }
}
