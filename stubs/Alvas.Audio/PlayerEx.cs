/*
 * Part of the Alvas.Audio stand-in (see README): a plain stand-in for the sound device. It plays
 * nothing aloud; it goes through the device states, lets the time that the data lasts pass and
 * then reports the end. When the environment variable PLAYEREX_WAV_DIR names a folder, each
 * StartPlay writes the data it plays there as a WAV file.
 */
using System;
using System.Globalization;
using System.IO;
using System.Threading;

namespace Alvas.Audio
{
    public enum DeviceState
    {
        Initial,
        Opened,
        Playing,
        Paused
    }

    public class DoneEventArgs : EventArgs
    {
        public DoneEventArgs(bool isEndPlaying)
        {
            this.IsEndPlaying = isEndPlaying;
        }

        /// <summary>
        /// True when the whole data has been played.
        /// </summary>
        public bool IsEndPlaying { get; private set; }
    }

    public class PlayerEx
    {
        public const string WavDirVariable = "PLAYEREX_WAV_DIR";

        private static int fileCounter;

        public delegate void DoneEventHandler(object sender, DoneEventArgs e);

        public event EventHandler Open;
        public event EventHandler Close;
        public event DoneEventHandler Done;

        private readonly object sync = new object();
        private readonly MemoryStream data = new MemoryStream();
        private WaveFormat format;
        private ManualResetEvent timer;
        private DateTime playStarted;
        private TimeSpan remaining;
        private int leftVolume = ushort.MaxValue;
        private int rightVolume = ushort.MaxValue;

        public DeviceState State { get; private set; }

        public void OpenPlayer(IntPtr waveFormat)
        {
            lock (this.sync)
            {
                this.format = WaveFormat.Read(waveFormat);
                this.data.SetLength(0);
                this.State = DeviceState.Opened;
            }
            this.Open?.Invoke(this, EventArgs.Empty);
        }

        public void AddData(byte[] audioData)
        {
            lock (this.sync)
            {
                this.data.Write(audioData, 0, audioData.Length);
            }
        }

        public void StartPlay()
        {
            lock (this.sync)
            {
                if (this.State != DeviceState.Opened)
                    throw new InvalidOperationException("The player is not open.");

                this.WriteWaveFile();
                this.remaining = TimeSpan.FromSeconds(this.data.Length / (double)Math.Max(1, this.format.AvgBytesPerSec));
                this.StartTimer();
            }
        }

        public void PausePlay()
        {
            lock (this.sync)
            {
                if (this.State != DeviceState.Playing)
                    return;

                this.StopTimer();
                this.remaining -= DateTime.UtcNow - this.playStarted;
                this.State = DeviceState.Paused;
            }
        }

        public void ResumePlay()
        {
            lock (this.sync)
            {
                if (this.State == DeviceState.Paused)
                    this.StartTimer();
            }
        }

        public void ClosePlayer()
        {
            lock (this.sync)
            {
                this.StopTimer();
                this.data.SetLength(0);
                this.State = DeviceState.Initial;
            }
            this.Close?.Invoke(this, EventArgs.Empty);
        }

        public void SetVolume(int left, int right)
        {
            this.leftVolume = left;
            this.rightVolume = right;
        }

        public void GetVolume(ref int left, ref int right)
        {
            left = this.leftVolume;
            right = this.rightVolume;
        }

        private void StartTimer()
        {
            this.State = DeviceState.Playing;
            this.playStarted = DateTime.UtcNow;
            TimeSpan due = this.remaining > TimeSpan.Zero ? this.remaining : TimeSpan.Zero;
            // Like a sound device's own callback, the end is reported from a thread of its own, so a
            // busy thread pool cannot hold it back.
            ManualResetEvent started = new ManualResetEvent(false);
            this.timer = started;
            new Thread(() =>
            {
                using (started)
                {
                    if (!started.WaitOne(due))
                        this.OnPlayedToEnd(started);
                }
            }) { IsBackground = true }.Start();
        }

        private void StopTimer()
        {
            this.timer?.Set();
            this.timer = null;
        }

        /// <summary>
        /// A timer that was stopped or replaced in the meantime reports nothing.
        /// </summary>
        private void OnPlayedToEnd(ManualResetEvent elapsed)
        {
            lock (this.sync)
            {
                if (elapsed != this.timer || this.State != DeviceState.Playing)
                    return;

                this.StopTimer();
                this.State = DeviceState.Opened;
            }
            this.Done?.Invoke(this, new DoneEventArgs(true));
        }

        private void WriteWaveFile()
        {
            string folder = Environment.GetEnvironmentVariable(WavDirVariable);
            if (string.IsNullOrEmpty(folder))
                return;

            Directory.CreateDirectory(folder);
            string name = string.Format(CultureInfo.InvariantCulture, "{0:yyyyMMdd-HHmmss-fff}-{1:D4}.wav", DateTime.Now, Interlocked.Increment(ref fileCounter));
            using (FileStream file = File.Create(Path.Combine(folder, name)))
            {
                this.format.WriteWave(file, this.data.ToArray());
            }
        }
    }
}
