using System;

namespace Dortetia.Common.Audio
{
    /// <summary>
    /// Audio data with its format, a WAVEFORMATEX in unmanaged memory.
    /// </summary>
    public class AudioObject
    {
        public AudioObject(IntPtr format, byte[] data)
        {
            this.Format = format;
            this.Data = data;
        }

        public IntPtr Format { get; private set; }

        public byte[] Data { get; private set; }
    }
}
