/*
 * Extends the Windows desktop compositor's glass frame into a WPF window's client area through two
 * dwmapi.dll calls, but only when composition is reported as enabled. The window must already have
 * a handle. Both the WPF background and the HWND's composition background are made transparent so
 * the glass shows through.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;

namespace Dortetia.Common.Helper
{
    /// <summary>
    /// Passed by reference to native code, so the field order Left, Right, Top, Bottom must stay as
    /// it is.
    /// </summary>
    internal struct MARGINS
    {
        #region Fields

        public int Left;
        public int Right;
        public int Top;
        public int Bottom;

        #endregion Fields

        /// <summary>
        /// The casts truncate the device-independent values toward zero, so 2.7 becomes 2.
        /// </summary>
        public MARGINS(Thickness t)
        {
            Left = (Int32)t.Left;
            Right = (Int32)t.Right;
            Top = (Int32)t.Top;
            Bottom = (Int32)t.Bottom;
        }
    }

    public class GlassHelper
    {

        #region Method: DwmExtendFrameIntoClientArea

        /// <summary>
        /// With PreserveSig false, a failing HRESULT is thrown as an exception, and the native out
        /// value of DwmIsCompositionEnabled becomes the return value.
        /// </summary>
        [DllImport("dwmapi.dll", PreserveSig = false)]
        private static extern void DwmExtendFrameIntoClientArea(IntPtr hwnd, ref MARGINS margins);

        #endregion Method: DwmExtendFrameIntoClientArea

        #region Method: DwmIsCompositionEnabled

        [DllImport("dwmapi.dll", PreserveSig = false)]
        private static extern bool DwmIsCompositionEnabled();

        #endregion Method: DwmIsCompositionEnabled

        #region Method: ExtendGlassFrame

        public static bool ExtendGlassFrame(Window window, Thickness margin)
        {
            try
            {
                // A missing dwmapi.dll or a failed call ends in the catch and returns false, just
                // as when composition is off.
                if (!DwmIsCompositionEnabled())
                    return false;
            }
            catch
            {
                /* Funktioniert nicht (Windows XP oder Vista ohne Aero) */
                return false;
            }

            IntPtr hwnd = new WindowInteropHelper(window).Handle;
            if (hwnd == IntPtr.Zero)
                throw new InvalidOperationException("The Window must be shown before extending glass.");

            // Hintergrund transparent machen
            window.Background = System.Windows.Media.Brushes.Transparent;

            HwndSource.FromHwnd(hwnd).CompositionTarget.BackgroundColor = System.Windows.Media.Colors.Transparent;

            MARGINS margins = new MARGINS(margin);
            DwmExtendFrameIntoClientArea(hwnd, ref margins);

            return true;
        }

        #endregion Method: ExtendGlassFrame
    }
}
