/*
 * Reports the display DPI of a WinForms process through GDI device caps, and keeps a per-user
 * switch in the registry that decides whether the process stays DPI-aware. CurrentDpi reads the
 * desktop's logical DPI once and caches it. ScreenDpi measures the monitor under MainWindowHandle
 * again on every read and raises ScreenDpiChanged whenever the result differs from the previous
 * read. The static constructor seeds the switch from the screen DPI only when no entry exists yet.
 * AdjustDpiAwarenessBySetting then drops the process to DPI-unaware if the switch is off.
 */
using System;
using System.Dynamic;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Media;
using CommonLib.Generics;
using Dortetia.Common;
using Dortetia.Common.Properties;

namespace CommonLib.Generics
{
	public static class DpiAwareness
	{
		/// <summary>
		/// Values are passed straight to SetProcessDpiAwareness, so they must keep the numbering 0,
		/// 1, 2.
		/// </summary>
		private enum AWARENESS : int
		{
			DpiUnaware = 0,
			SystemDpiAware,
			MonitorDpiAware
		};

		/// <summary>
		/// Index values handed to GetDeviceCaps: CurrentDpi uses LOGPIXELSY, and ScreenDpi compares
		/// HORZRES with DESKTOPHORZRES.
		/// </summary>
		private enum DeviceCap
		{
			VERTRES = 10,
			HORZRES = 8,
			DESKTOPHORZRES = 118,
			DESKTOPVERTRES = 117,
			LOGPIXELSX = 88,
			LOGPIXELSY = 90
		}

		[System.Runtime.InteropServices.DllImport("SHCore.dll", SetLastError = true)]
		private static extern bool SetProcessDpiAwareness(AWARENESS awareness);
		[System.Runtime.InteropServices.DllImport("SHCore.dll", SetLastError = true)]
		private static extern void GetProcessDpiAwareness(IntPtr hprocess, out AWARENESS awareness);
		[System.Runtime.InteropServices.DllImport("gdi32.dll")]
		static extern int GetDeviceCaps(IntPtr hdc, DeviceCap nIndex);
		[System.Runtime.InteropServices.DllImport("gdi32.dll")]
		static extern IntPtr CreateDC(string lpszDriver, string lpszDevice, string lpszOutput, IntPtr lpInitData);
		[System.Runtime.InteropServices.DllImport("user32.dll")]
		static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
		[System.Runtime.InteropServices.DllImport("gdi32.dll")]
		public static extern bool DeleteDC([System.Runtime.InteropServices.In] IntPtr hdc);

		/// <summary>
		/// Set by the host so that ScreenDpi measures the monitor that window is on.
		/// </summary>
		public static IntPtr MainWindowHandle = IntPtr.Zero;
		public static event Action<int> ScreenDpiChanged;

		/// <summary>
		/// Reading ScreenDpi here already updates oldDpi. IsActive is written only when the entry
		/// is missing, so a saved user choice is kept; with no entry on a 144-DPI screen, "1" is
		/// stored.
		/// </summary>
		static DpiAwareness()
		{
			dpiCache = 0;
			oldDpi = 96;

			if (!JallerixRegistry.HKCU.ExistsEntry(REG_DPIAWARENESSKEY))
				IsActive = (ScreenDpi > 96);
		}

		private const string REG_DPIAWARENESSKEY = "HighDPI";
		private const bool DPI_AWARENESS_DEFAULT = false;
		/// <summary>
		/// Each get or set opens a fresh HKCU wrapper. A missing entry reads as null, and
		/// null.Is("1") is false, so the switch counts as off.
		/// </summary>
		public static bool IsActive
		{
			get { return JallerixRegistry.HKCU.ReadEntry(REG_DPIAWARENESSKEY).Is("1"); }
			set { JallerixRegistry.HKCU.SetEntry(REG_DPIAWARENESSKEY, (value ? "1" : "0")); }
		}

		/// <summary>
		/// Zero means not read yet; once filled, CurrentDpi never re-reads, so later DPI changes
		/// are not seen.
		/// </summary>
		private static int dpiCache = 0;
		public static int CurrentDpi
		{
			get
			{
				if (dpiCache > 0)
					return dpiCache;

				using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromHwnd(IntPtr.Zero))
				{
					IntPtr desktop = graphics.GetHdc();
					dpiCache = GetDeviceCaps(desktop, DeviceCap.LOGPIXELSY);
					graphics.ReleaseHdc(desktop);
				}

				return dpiCache;
			}
		}

		public static bool IsScreenDpiHigh
		{
			get { return ScreenDpi > 96; }
		}

		/// <summary>
		/// The result is truncated, not rounded: at 144 DPI 360 gives 540, and at 120 DPI (factor
		/// 1.25) 25 gives 31.
		/// </summary>
		public static int LogicalToDeviceUnits(int pixel)
		{
			float currDpiFactor = (float)CurrentDpi / 96;
			return (int)(pixel * currDpiFactor);
		}

        public static bool IsOn4kScreen
        {
            get
            {
                // && binds tighter than ||: 120/96 gives true, 96/144 gives true, 96/96 gives
                // false, and 120/90 gives false.
                if ((CurrentDpi > 96) && (ScreenDpi >= 96) || (CurrentDpi == 96) && (ScreenDpi > 96))
                    return true;

                return false;
            }
        }

        private static int oldDpi = 96;
        public static int ScreenDpi
		{
			get
			{
				Screen currentScreen = Screen.FromHandle(MainWindowHandle);

				// Opens a device context for that monitor on each read and deletes it right after
				// the two queries.
				IntPtr dc = CreateDC(null, currentScreen.DeviceName, null, IntPtr.Zero);
				int logicalWidth = GetDeviceCaps(dc, DeviceCap.HORZRES);
				int physicalWidth = GetDeviceCaps(dc, DeviceCap.DESKTOPHORZRES);
				DeleteDC(dc);

				// Scaling ratio turned into DPI: a logical width of 1280 and a physical width of
				// 1920 give 96*1920/1280 = 144.
				int newDpi = (int)((96f * physicalWidth) / logicalWidth);
				// oldDpi starts at 96, so the first non-96 reading raises the event. Any getter
				// that reads ScreenDpi can raise it, including IsScreenDpiHigh and IsOn4kScreen.
				bool dpiChanged = (oldDpi != newDpi);
				oldDpi = newDpi;
				if (dpiChanged)
				    ScreenDpiChanged?.Invoke(newDpi);
				return newDpi;
			}
		}

		/// <summary>
		/// Reads ScreenDpi only for its side effect of raising ScreenDpiChanged when the monitor's
		/// DPI differs.
		/// </summary>
		public static void CheckScreenChanged()
		{
			int newDpi = ScreenDpi;
		}

		/// <summary>
		/// Only ever lowers awareness; when the switch is on, the process keeps whatever awareness
		/// it already has.
		/// </summary>
		public static void AdjustDpiAwarenessBySetting()
		{
			if (!IsActive)
				SetDpiAwareness(AWARENESS.DpiUnaware);
		}

		/// <summary>
		/// Exceptions, such as a missing SHCore.dll, are swallowed, and the returned bool is not
		/// read.
		/// </summary>
		private static void SetDpiAwareness(AWARENESS awareness)
		{
			try
			{
				SetProcessDpiAwareness(awareness);
			}
			catch 
			{
			}
		}
	}
}
