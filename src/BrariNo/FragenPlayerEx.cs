/*
 * Wraps a PlayerEx audio device around one assigned AudioObject, translating device states and
 * events into a PlayerState that is announced through ChangeStateEvent. Play either resumes a
 * paused device or builds a fresh PlayerEx via InitPlayer and feeds it the object's format and
 * data. Stop, Pause and the device callbacks all update State, and the NoStateEvents flag lets a
 * stop run silently until the device next reports Done. The two EventArgs classes carry a position
 * value and a state plus its audio object.
 */
using System;
using Dortetia.Common.Audio;
using Alvas.Audio;

namespace BrariNo
{
    internal class FragenPlayerEx
    {

        /// <summary>
        /// Replaced by a new instance each time playback starts from the beginning; InitPlayer
        /// moves the event handlers along with it.
        /// </summary>
        private PlayerEx Player = null;
        private AudioObject _audioToPlay = null;
        private PlayerState _state = PlayerState.Error;
        /// <summary>
        /// While true, the State setter stores values without notifying; Stop(bool) sets it and
        /// only OnPlayerDone clears it.
        /// </summary>
        private bool NoStateEvents = false;
        public event EventHandler<PlayerStateEventArgs> ChangeStateEvent;

        /// <summary>
        /// While true, Play restarts from the beginning even if the device is paused; Play clears
        /// it on that path.
        /// </summary>
        private bool pauseSchiebeMode = false;

        public FragenPlayerEx()
        {
            InitPlayer();
            _state = PlayerState.Error;
        }

        private void InitPlayer()
        {
            // Detaching from the previous instance first keeps its late Close, Open or Done events
            // from changing this wrapper's state after it has been replaced.
            if (Player != null)
            {
                Player.Close -= new EventHandler(OnPlayerClose);
                Player.Open -= new EventHandler(OnPlayerOpen);
                Player.Done -= new PlayerEx.DoneEventHandler(OnPlayerDone);
            }

            Player = new PlayerEx();

            Player.Close += new EventHandler(OnPlayerClose);
            Player.Open += new EventHandler(OnPlayerOpen);
            Player.Done += new PlayerEx.DoneEventHandler(OnPlayerDone);
        }

        public AudioObject AudioToPlay
        {
            get { return this._audioToPlay; }
            set
            {
                this._audioToPlay = value;
                // Stop runs after the field is assigned, so it acts only when the new value is
                // non-null; the state is then reset to Initial and announced.
                this.Stop();
                this.State = PlayerState.Initial;
            }
        }

        #region "Methods"

        public PlayerState State
        {
            get
            {
                return this._state;
            }
            set
            {
                this._state = value;
                if (!NoStateEvents)
                {
                    OnChangeStateEvent(value);
                }
            }
        }

        public void Play()
        {
            if (this.AudioToPlay != null)
            {
                // A paused device resumes where it stopped; any other device state, or
                // pauseSchiebeMode, rebuilds the player and plays AudioToPlay from the start.
                if (Player.State == DeviceState.Paused && !this.pauseSchiebeMode)
                {
                    Player.ResumePlay();
                }
                else
                {
                    this.pauseSchiebeMode = false;
                    this.StartPlayingCalculatedData();
                }

                this.State = PlayerState.Play;
                // This direct call fires even while NoStateEvents is set, so listeners hear Play
                // after a silent Stop; with events enabled they receive Play twice.
                OnChangeStateEvent(this.State);
            }
        }

        private void StartPlayingCalculatedData()
        {
            // Stop(false) sets NoStateEvents, so closing the old device does not announce Initial
            // right before playback starts.
            this.Stop(false);
            this.InitPlayer();

            // The format must be opened before data is queued and playback is started.
            Player.OpenPlayer(AudioToPlay.Format);
            Player.AddData(AudioToPlay.Data);
            Player.StartPlay();
        }

        public void Stop()
        {
            this.Stop(true);
        }

        public void Stop(bool withEvent)
        {

            if (this.AudioToPlay != null)
            {

                // The flag persists after this method, so a silent stop also mutes later State
                // changes until OnPlayerDone clears it.
                this.NoStateEvents = !withEvent;

                // Closing is skipped when the device is already Initial; if it throws, one retry
                // is made while the device still reports another state, and a second failure is
                // ignored.
                if (Player.State != DeviceState.Initial)
                {
                    try
                    {
                        Player.ClosePlayer();
                    }
                    catch (Exception)
                    {
                        if (Player.State != DeviceState.Initial)
                        {
                            try
                            {
                                Player.ClosePlayer();
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
        }

        public void Pause()
        {
            if (this.AudioToPlay != null)
            {
                // Toggles: Playing becomes paused and Paused resumes; in any other device state
                // only the current State is announced again.
                if (Player.State == DeviceState.Playing)
                {

                    Player.PausePlay();
                    this.State = PlayerState.Pause;

                }
                else if (Player.State == DeviceState.Paused)
                {

                    Player.ResumePlay();
                    this.State = PlayerState.Play;
                }

                // Raised in addition to the setter, so listeners normally receive the new state
                // twice.
                OnChangeStateEvent(this.State);
            }
        }

        public void SetVolume(int leftVolume, int rightVolume)
        {
            if (this.AudioToPlay != null)
            {
                // Without assigned audio the call does nothing; GetVolume then leaves both ref
                // arguments as they were passed.
                Player.SetVolume(leftVolume, rightVolume);
            }
        }

        public void GetVolume(ref int leftVolume, ref int rightVolume)
        {
            if (this.AudioToPlay != null)
            {
                Player.GetVolume(ref leftVolume, ref rightVolume);
            }
        }

        protected virtual void OnChangeStateEvent(PlayerState state)
        {
            // Each notification carries the currently assigned audio object, which may be null.
            if (ChangeStateEvent != null) ChangeStateEvent(this, new PlayerStateEventArgs(state, this.AudioToPlay));
        }

        #endregion



        private void OnPlayerOpen(object sender, EventArgs e)
        {
            this.State = PlayerState.Play;
        }

        private void OnPlayerDone(object sender, DoneEventArgs e)
        {
            // Re-enables the state events that a Stop(false) turned off.
            this.NoStateEvents = false;

            // At the end of playback the device is closed, letting OnPlayerClose set Initial;
            // close errors are ignored.
            if (e.IsEndPlaying && Player.State != DeviceState.Initial)
            {
                try
                {
                    Player.ClosePlayer();
                }
                catch
                {
                }
            }
        }

        private void OnPlayerClose(object sender, EventArgs e)
        {
            // A Close that arrives while the device still reports Playing leaves the state
            // unchanged.
            if (Player.State != Alvas.Audio.DeviceState.Playing)
            {
                this.State = PlayerState.Initial;
            }
        }
    }

    public class PositionEventArgs : EventArgs
    {
        public double Position
        {
            get;
            private set;
        }

        public PositionEventArgs(double position)
        {
            this.Position = position;
        }
    }

    /// <summary>
    /// Bestellung holds the audio object that was assigned when the state was announced.
    /// </summary>
    public class PlayerStateEventArgs : EventArgs
    {
        public PlayerState State
        {
            get;
            private set;
        }

        public AudioObject Bestellung
        {
            get;
            private set;
        }

        public PlayerStateEventArgs(PlayerState state, AudioObject bestellung)
        {
            this.State = state;
            this.Bestellung = bestellung;
        }
    }
}
