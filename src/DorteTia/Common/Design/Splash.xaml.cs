/*
 * Splash window that stays open for at least four seconds: Show starts a stopwatch, and Close
 * blocks until that time has passed.
 */
using System.Windows;
using System.Threading;
using System.Diagnostics;

namespace Dortetia.Common.Design
{
    public class Splash : Window
    {
        Stopwatch showingTime;
        long MIN_SHOW_TIME = 4000;

        public Splash()
        {
            showingTime = new Stopwatch();
        }

        /// <summary>
        /// Declared with new, so the timing applies only when called through a Splash reference,
        /// not through a Window reference.
        /// </summary>
        public new void Show()
        {
            base.Show();
            showingTime.Start();
        }

        public new void Close()
        {
            showingTime.Stop();

            long elapsedTime = showingTime.ElapsedMilliseconds;
            // Example: closed 1500 ms after Show, it sleeps 2500 ms on the calling thread. Closed
            // without Show, it waits the full 4000 ms.
            int sleepTime = (int)(this.MIN_SHOW_TIME - elapsedTime);

            if (sleepTime > 0)
                Thread.Sleep(sleepTime);

            base.Close();
        }
    }
}
