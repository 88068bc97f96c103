/*
 * Finds and plays the recorded audio for one question. File names come from the parent question's
 * number, inside an AudioSupport folder next to the program, or its Vokabeln subfolder in
 * vocabulary mode. The play methods set announcement flags on FLPlayer and pass this object to it.
 * The stream methods open the MP3 files for the reader. Whether audio exists at all is decided
 * once per process by checking the folder; when it is missing, every play and stop call does
 * nothing.
 */
using System.IO;
using Dortetia.Common.Audio;

namespace Dortetia.Common.Fragen
{
    public class AudioSupport
    {        
        public readonly IFrageBase Parent;        
        /// <summary>
        /// Cached result of the folder check, shared by all instances; it stays null until
        /// IsAudioSupportAvailable is first read.
        /// </summary>
        private static bool? supportAvailable;

        public AudioSupport(IFrageBase parent)
        {
            this.Parent = parent;            
        }

        #region Question

        public bool IsQuestionAvailable
        {
            get { return IsAudioAvailable(QFilePath); }
        }

        /// <summary>
        /// The flag must be stored on FLPlayer before PlayQuestion, which receives only this
        /// object.
        /// </summary>
        public virtual void PlayQuestion(bool ankuendigen)
        {
            if (IsAudioSupportAvailable)
            {
                FLPlayer.PlayQuestionNr = ankuendigen;
                FLPlayer.PlayQuestion(this);
            }
        }

        #endregion
        #region Antwort

        public bool IsAnswerAvailable
        {
            get { return IsAudioAvailable(AFilePath); }
        }

        public virtual void PlayAnswer(bool ankuendigen)
        {
            if (IsAudioSupportAvailable)
            {
                FLPlayer.PlayStartAnswer = ankuendigen;
                FLPlayer.PlayAnswer(this);
            }
        }
        #endregion

        /// <summary>
        /// True only when the audio folder exists and both the question file and the answer file
        /// exist.
        /// </summary>
        public bool IsAllAvailable
        {
            get { return IsAnswerAvailable && IsQuestionAvailable; }
        }

        // Frage/Antwort
        public virtual void PlayQuestionAndAnswer(bool frageAnkuendigen, bool antwortAnkuendigen)
        {
            if (IsAudioSupportAvailable)
            {
                // The question flag goes to PlayQuestionNr and the answer flag to PlayStartAnswer,
                // and both are set before the combined play call.
                FLPlayer.PlayStartAnswer = antwortAnkuendigen;
                FLPlayer.PlayQuestionNr = frageAnkuendigen;
                FLPlayer.PlayQuestionAndAnswer(this);
            }
        }

        public void Stop()
        {
            if (IsAudioSupportAvailable)
            {
                FLPlayer.Stop();
            }
        }

        #region Private members

        /// <summary>
        /// File existence is checked on every call, so files added or removed at run time are
        /// noticed; only the folder check is cached.
        /// </summary>
        private bool IsAudioAvailable(string audioFilePath)
        {
            return IsAudioSupportAvailable && File.Exists(audioFilePath);
        }
        #endregion

        #region File
        /// <summary>
        /// The question file is the four-digit number plus B, so question 7 gives 0007B.mp3 in
        /// AudioDirPath. The answer file uses O instead, giving 0007O.mp3.
        /// </summary>
        public virtual string QFilePath
        {
            get { return GetFilePath("B"); }
        }

        public virtual string AFilePath
        {
            get { return GetFilePath("O"); }
        }
        #endregion
        #region Stream

        /// <summary>
        /// Opens the announcement clip, Zusatz\0007Ansage.mp3 for question 7. Returns null when the
        /// file is missing or cannot be opened. A returned stream belongs to the caller, who must
        /// dispose it.
        /// </summary>
        public virtual Stream GetNumberAsStream()
        {
            try
            {
                string path = Path.Combine(AudioDirPath, string.Format("Zusatz\\{0}Ansage.mp3", Parent.Nummer.ToString("D4")));
                if (File.Exists(path))
                {                    
                    return File.OpenRead(path);                                       
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Returns null when audio is unavailable or the open fails, so callers must check for
        /// null.
        /// </summary>
        public Stream GetQuestionAsStream()
        {
            try
            {
                if (IsQuestionAvailable)
                {                    
                    return File.OpenRead(QFilePath);
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// Every question uses the same clip, Zusatz\Antwort.mp3, opened fresh on each call.
        /// </summary>
        public virtual Stream GetStartAnswerAsStream()
        {
            try
            {
                string path = Path.Combine(AudioDirPath, "Zusatz\\Antwort.mp3");
                if (File.Exists(path))
                {                    
                    return File.OpenRead(path);                                       
                }
            }
            catch { }

            return null;
        }

        public Stream GetAnswerAsStream()
        {
            try
            {
                if (IsAnswerAvailable)
                {                    
                    return File.OpenRead(AFilePath);
                }
            }
            catch { }

            return null;
        }        
        #endregion

        /// <summary>
        /// The format "D4" pads to four digits but never truncates, so number 12345 gives 12345
        /// followed by the suffix.
        /// </summary>
        protected virtual string GetFilePath(string zusatz)
        {
            string sNumber = Parent.Nummer.ToString("D4");
            string file = string.Format("{0}{1}.mp3", sNumber, zusatz);
            return Path.Combine(AudioDirPath, file); 
        }

        /// <summary>
        /// The folder is checked only once. Later changes to IsVokabelMode or to the disk do not
        /// alter the cached answer, so the mode must be set before the first access.
        /// </summary>
        public static bool IsAudioSupportAvailable
        {
            get
            {
                if (supportAvailable != null)
                    return (bool)supportAvailable;

                supportAvailable = Directory.Exists(AudioDirPath);
                return (bool)supportAvailable;
            }
        }

        public static bool IsVokabelMode { get; set; }

        /// <summary>
        /// Reads IsVokabelMode on every call, unlike the cached availability flag.
        /// </summary>
        public static string AudioDirPath
        {
            get
            {
                if(!IsVokabelMode)
                    return Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "AudioSupport");

                return Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "AudioSupport\\Vokabeln");
            }
        }
    }
}
