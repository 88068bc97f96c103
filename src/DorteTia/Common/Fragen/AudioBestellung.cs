/*
 * Pairs an audio file path with the AudioSupport object it belongs to, so the path travels
 * together with its question's audio support.
 */
using Dortetia.Common.Audio;

namespace Dortetia.Common.Fragen
{
    public class AudioBestellung
    {
        public string AudioFile { get; private set; }
        public AudioSupport Parent { get; private set; }

        public AudioBestellung(string filePath, AudioSupport parent)
        {
            this.AudioFile = filePath;
            Parent = parent;
        }
    }
}
