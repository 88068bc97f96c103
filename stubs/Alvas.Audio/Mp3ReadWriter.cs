/*
 * Part of the Alvas.Audio stand-in (see README): the ID3v1 tag, the last 128 bytes of an MP3 file
 * ("TAG", title, artist, album, year, comment, genre; text in ISO-8859-1, padded with zeros).
 */
using System;
using System.IO;
using System.Text;

namespace Alvas.Audio
{
    public enum Genre : byte
    {
        Speech = 101
    }

    public class ID3v1
    {
        public string Title { get; set; }
        public string Artist { get; set; }
        public string Album { get; set; }
        public string Year { get; set; }
        public string Comment { get; set; }
        public Genre Genre { get; set; }

        internal byte[] ToBytes()
        {
            byte[] result = new byte[Mp3ReadWriter.TagLength];
            int offset = Write(result, 0, "TAG", 3);
            offset = Write(result, offset, this.Title, 30);
            offset = Write(result, offset, this.Artist, 30);
            offset = Write(result, offset, this.Album, 30);
            offset = Write(result, offset, this.Year, 4);
            offset = Write(result, offset, this.Comment, 30);
            result[offset] = (byte)this.Genre;
            return result;
        }

        private static int Write(byte[] target, int offset, string text, int length)
        {
            byte[] bytes = Mp3ReadWriter.Latin1.GetBytes(text ?? string.Empty);
            Array.Copy(bytes, 0, target, offset, Math.Min(bytes.Length, length));
            return offset + length;
        }
    }

    public class Mp3ReadWriter
    {
        internal const int TagLength = 128;
        internal static readonly Encoding Latin1 = Encoding.GetEncoding(28591);

        private readonly Stream stream;

        public Mp3ReadWriter(Stream stream)
        {
            this.stream = stream;
        }

        /// <summary>
        /// Removes an existing ID3v1 tag; a tag given is then written in its place.
        /// </summary>
        public void WriteID3v1Tag(ID3v1 tag)
        {
            if (this.HasID3v1Tag())
                this.stream.SetLength(this.stream.Length - TagLength);

            if (tag != null)
            {
                this.stream.Seek(0, SeekOrigin.End);
                this.stream.Write(tag.ToBytes(), 0, TagLength);
                this.stream.Flush();
            }
        }

        private bool HasID3v1Tag()
        {
            if (this.stream.Length < TagLength)
                return false;

            byte[] marker = new byte[3];
            this.stream.Seek(-TagLength, SeekOrigin.End);
            return this.stream.Read(marker, 0, 3) == 3 && Latin1.GetString(marker) == "TAG";
        }
    }
}
