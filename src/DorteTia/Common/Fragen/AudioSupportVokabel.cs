/*
 * Audio support for a vocabulary entry, where the question and answer files are the two language
 * recordings, chosen by the query direction. It reuses the base number-based naming with VE and VD
 * suffixes and swaps which one is the question depending on the direction. It replaces the intro
 * and answer announcement clips with vocabulary-specific ones. It always plays with both
 * announcement flags set to false.
 */
using System.IO;
using Dortetia.Common.Audio;
using DorteTia.Auswahldefinition;

namespace Dortetia.Common.Fragen
{
    public class AudioSupportVokabel : AudioSupport
    {
        /// <summary>
        /// The direction is copied from the parent once at construction, so a later change on the
        /// parent does not change which files are chosen.
        /// </summary>
        private readonly eAbfrageRichtung VokabelRichtung;

        public AudioSupportVokabel(IVokabel parent)
            : base(parent)
        {            
            VokabelRichtung = parent.Richtung;
        } 

        /// <summary>
        /// The announcement argument is ignored; PlayQuestionNr is always set to false.
        /// </summary>
        public override void PlayQuestion(bool ankuendigen)
        {
            if (IsAudioSupportAvailable)
            {
                FLPlayer.PlayQuestionNr = false;
                FLPlayer.PlayQuestion(this);
            }
        }

        public override void PlayAnswer(bool ankuendigen)
        {
            if (IsAudioSupportAvailable)
            {
                FLPlayer.PlayStartAnswer = false;
                FLPlayer.PlayAnswer(this);
            }
        }

        /// <summary>
        /// Both announcement arguments are ignored, and both flags are forced to false before
        /// playing.
        /// </summary>
        public override void PlayQuestionAndAnswer(bool frageAnkuendigen, bool antwortAnkuendigen)
        {
            if (IsAudioSupportAvailable)
            {
                FLPlayer.PlayStartAnswer = false;
                FLPlayer.PlayQuestionNr = false;
                FLPlayer.PlayQuestionAndAnswer(this);
            }
        }

        #region File

        /// <summary>
        /// For EnglischDeutsch, entry 12 asks with 0012VE.mp3 and answers with 0012VD.mp3. Every
        /// other direction swaps the two.
        /// </summary>
        public override string QFilePath
        {
            get
            {
                if(VokabelRichtung == eAbfrageRichtung.EnglischDeutsch)
                    return GetFilePath("VE");

                return GetFilePath("VD");
            }
        }

        public override string AFilePath
        {
            get
            {
                if (VokabelRichtung == eAbfrageRichtung.EnglischDeutsch)
                    return GetFilePath("VD");

                return GetFilePath("VE");
            }
        }
        #endregion
        #region Stream

        /// <summary>
        /// Opens a single VokabelIntro.mp3 directly in the audio folder, not in Zusatz and not tied
        /// to the entry number. Returns null when it is missing or unreadable.
        /// </summary>
        public override Stream GetNumberAsStream()
        {
            try
            {                
                string path = Path.Combine(AudioDirPath, "VokabelIntro.mp3");
                if (File.Exists(path))
                {                    
                    return File.OpenRead(path);                                        
                }
            }
            catch { }

            return null;
        }

        /// <summary>
        /// VokabelTransl.mp3 takes the place of the base Zusatz\Antwort.mp3 clip, and the caller
        /// disposes the stream.
        /// </summary>
        public override Stream GetStartAnswerAsStream()
        {
            try
            {                
                string path = Path.Combine(AudioDirPath, "VokabelTransl.mp3");
                if (File.Exists(path))
                {                    
                    return File.OpenRead(path);                                        
                }
            }
            catch { }

            return null;
        }        
        #endregion

    }
}
