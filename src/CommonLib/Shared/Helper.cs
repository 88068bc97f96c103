/*
 * Static helpers for a Windows Forms application: they switch a window into context-help mode,
 * build an uppercase MD5 hex string, find running processes by name, and report system details
 * (DirectX label, OS name, loaded assemblies, .NET Framework keys, application drive) as display
 * text. The process and help methods call user32 through the P/Invoke declarations in the class.
 * The methods share only the static logger and keep no other state between calls. Most of them
 * catch their own exceptions, log a warning and return a fallback text or null.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;
using System.Windows.Forms;
using CommonLib.Log;
using Microsoft.Win32;

namespace CommonLib.Shared
{
    /// <summary>
    /// Every member is static; the only shared state is the read-only logger, so the methods can be
    /// called in any order.
    /// </summary>
    public static class Helper
    {
        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern IntPtr SendMessage(IntPtr hWnd, int Msg, IntPtr wParam, IntPtr lParam);

        /// <summary>
        /// Command value for SendMessage in StartHelpModus; together with SC_CONTEXTHELP as wParam
        /// it asks the window to enter context-help mode.
        /// </summary>
        private const int WM_SYSCOMMAND = 0x112;
        private const int SC_CONTEXTHELP = 0xF180;
        /// <summary>
        /// Named logger used by every catch block in this class to record warnings.
        /// </summary>
        private static readonly ILog Log = CommonLib.Log.LogManager.GetLogger("CommonLib.Shared.Helper");

        /// <summary>
        /// Setzt das Flag für den Hilfemodus, die Fragezeichen-Maus
        /// </summary>
        /// <param name="handle"></param>
        public static void StartHelpModus(IntPtr handle, ToolStripButton button)
        {
            // Releasing mouse capture on the button's ToolStrip keeps the strip from holding the
            // mouse after the click; if the button has no parent, the resulting exception is only
            // logged.
            try
            {
                button.GetCurrentParent().Capture = false;
            }
            catch (Exception ex)
            {
                Log.Warn("StartHelpModus", ex);
            }

            // Runs even when releasing capture failed, so help mode is always requested on the
            // given handle.
            SendMessage(handle, WM_SYSCOMMAND, (IntPtr) SC_CONTEXTHELP, IntPtr.Zero);
        }

        public static string GetHash(string value)
        {
            // liefert den md5 hash zu einem string
            MD5 md5 = new MD5CryptoServiceProvider();
            // Encoding.Default is the system's code page, so the same text can hash differently on
            // machines with different settings.
            Byte[] hash = md5.ComputeHash(Encoding.Default.GetBytes(value));
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < hash.Length; i++)
            {
                // Format "x2" writes each byte as two hex digits, so the 16-byte digest becomes 32
                // characters before upper-casing.
                sb.Append(hash[i].ToString("x2"));
            }
            return sb.ToString().ToUpper();
        }

        public static void CheckForDoubleProcess()
        {
            // The lookup matches on the current process name, so the result includes this process
            // itself; a count above one means another instance is running.
            var proc = Process.GetProcessesByName(Process.GetCurrentProcess().ProcessName);
            if (proc.Length > 1)
            {
                foreach (Process t in proc)
                {
                    // Skips this process; every other instance is restored if minimized and then
                    // activated.
                    if (t.Id != Process.GetCurrentProcess().Id)
                    {
                        //pointer auf das anwendungsfenster
                        IntPtr hWnd = t.MainWindowHandle;

                        //schauen ob die Anwendung minimiert ist?
                        if (IsIconic(hWnd) != 0)
                        {
                            OpenIcon(hWnd);
                        }
                        SetForegroundWindow(hWnd);
                    }
                }

                // After focusing the other instance, this one closes its forms and then ends the
                // process with exit code 1.
                Application.Exit();
                Environment.Exit(1);
            }
        }

        /// <summary>
        /// PRoZess bereits aktiv?
        /// </summary>
        /// <param name="processName"></param>
        /// <param name="bringToFront"></param>
        /// <param name="killTheDouble"></param>
        /// <returns></returns>
        public static bool CheckIfProcessExists(string processName, bool bringToFront,bool killTheDouble)
        {
            // Returns true whenever at least one process has this name, even if all of them were
            // killed in the loop.
            var proc = Process.GetProcessesByName(processName);
            if (proc.Length != 0)
            {
                foreach (Process t in proc)
                {
                    try
                    {
                        // When killing is off, or Kill throws, the process falls through to the
                        // window handling below.
                        if (killTheDouble)
                        {
                            // Failures to kill are swallowed so the loop goes on; a killed
                            // process has no window left to bring to the front.
                            t.Kill();
                            continue;
                        }
                    }
                    catch { }

                    //pointer auf das anwendungsfenster
                    IntPtr hWnd = t.MainWindowHandle;

                    //schauen ob die Anwendung minimiert ist?
                    if (IsIconic(hWnd) != 0)
                    {
                        // A minimized window is restored whether or not bringToFront is set; the
                        // flag only controls activation.
                        OpenIcon(hWnd);
                    }
                    try
                    {
                        if (bringToFront)
                            SetForegroundWindow(hWnd);
                    }
                    catch{ }
                    
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// liefert die directx version
        /// </summary>
        /// <returns></returns>

        public static string GetDirectXVersion()
        {
            try
            {
                // The third argument is returned when the value is missing under an existing key;
                // if the key itself is absent, GetValue returns null and ToString throws, which
                // leads to the error text.
                Object objVal =
                    Registry.GetValue("HKEY_LOCAL_MACHINE\\Software\\Microsoft\\DirectX", "Version",
                                      "Nicht installiert");
                string value = objVal.ToString();
                // Known registry strings become short labels and anything unmatched becomes ">
                // 9.0c"; for example "4.09.00.0904" gives "9.0c (4.09.00.0904)" and the default
                // text gives "- (Nicht installiert)".
                switch (value)
                {
                    case "4.02.0095":
                        value = "1.0";
                        break;
                    case "4.03.00.1096":
                        value = "2.0";
                        break;
                    case "4.04.0068":
                        value = "3.0";
                        break;
                    case "4.04.0069":
                        value = "3.0";
                        break;
                    case "4.05.00.0155":
                        value = "5.0";
                        break;
                    case "4.05.01.1721":
                        value = "5.0";
                        break;
                    case "4.05.01.1998":
                        value = "5.0";
                        break;
                    case "4.06.02.0436":
                        value = "6.0";
                        break;
                    case "4.07.00.0700":
                        value = "7.0";
                        break;
                    case "4.07.00.0716":
                        value = "7.0a";
                        break;
                    case "4.08.00.0400":
                        value = "8.0";
                        break;
                    case "4.08.01.0881":
                        value = "8.1";
                        break;
                    case "4.08.01.0810":
                        value = "8.1";
                        break;
                    case "4.09.0000.0900":
                        value = "9.0";
                        break;
                    case "4.09.00.0900":
                        value = "9.0";
                        break;
                    case "4.09.0000.0901":
                        value = "9.0a";
                        break;
                    case "4.09.00.0901":
                        value = "9.0a";
                        break;
                    case "4.09.0000.0902":
                        value = "9.0b";
                        break;
                    case "4.09.00.0902":
                        value = "9.0b";
                        break;
                    case "4.09.00.0904":
                        value = "9.0c";
                        break;
                    case "4.09.0000.0904":
                        value = "9.0c";
                        break;
                    case "Nicht installiert":
                        value = "-";
                        break;
                    default:
                        value = "> 9.0c";
                        break;
                }
                return value + " (" + objVal + ")";
            }
            catch (Exception ex)
            {
                Log.WarnFormat("GetDirectXVersion",ex);
                return "Fehler beim Auslesen der Registry";
            }
        }


        /// <summary>
        /// Liefert den Namen das Betriebssystems
        /// </summary>
        /// <returns></returns>
        public static string GetBetriebssystemName()
        {
            // The name is chosen from platform and version numbers; for example Win32NT with Major
            // 6 and Minor 1 gives "Windows 7", and any unmatched pair leaves the text empty, so it
            // becomes "Unbekannt".
            OperatingSystem osInfo = Environment.OSVersion;
            string osPlatform = string.Empty;

            if (osInfo.Platform == PlatformID.Win32Windows)
            {
                if (osInfo.Version.Minor == 10)
                    osPlatform = "Windows 98";
                if (osInfo.Version.Minor == 90)
                    osPlatform = "Windows Me";
            }

            if (osInfo.Platform == PlatformID.Win32NT)
            {
                if (osInfo.Version.Major == 4)
                    osPlatform = "Windows NT 4.0";
                if (osInfo.Version.Major == 5)
                {
                    switch (osInfo.Version.Minor)
                    {
                        case 0:
                            osPlatform = "Windows 2000";
                            break;
                        case 1:
                            osPlatform = "Windows XP";
                            break;
                        case 2:
                            osPlatform = "Windows Server 2003";
                            break;
                    }
                }
                if (osInfo.Version.Major == 6)
                {
                    if (osInfo.Version.Minor == 0)
                        osPlatform = "Vista/Win2008";
                    else if (osInfo.Version.Minor == 1)
                        osPlatform = "Windows 7";
                }
            }
            if (osPlatform == "") osPlatform = "Unbekannt";

            // An empty service pack string is shown as "kein"; the revision number is appended
            // last.
            return "Name: " + osPlatform + ", OS-Version: " + osInfo.VersionString +
                   ", Servicepack: " + ((osInfo.ServicePack == "") ? "kein" : osInfo.ServicePack) + ", Revision: " +
                   osInfo.Version.Revision;
        }


        /// <summary>
        /// Liefert alle geladenen Assemblies als HTML-Liste
        /// </summary>
        /// <returns></returns>
        public static string GetAllLoadedAssemblies()
        {
            var loadedAssemblies = AppDomain.CurrentDomain.GetAssemblies();
            // The first line is the total count; each assembly then adds one line ending in a <br
            // /> tag.
            var sb = new StringBuilder("Insgesamt " + loadedAssemblies.Length.ToString() + "<br />");

            foreach (var assembly in loadedAssemblies)
            {
                var assemblyName = assembly.FullName;
                try
                {
                    // The simple name ends at the first comma; "System, Version=..." becomes
                    // "<b>System</b>, Version=...". Without a comma the index is -1, Insert
                    // throws, and the full name is written without bold.
                    var index = assemblyName.IndexOfAny(new[] {','});
                    assemblyName = "<b>" + assemblyName.Insert(index, "</b>");
                }catch(Exception ex)
                {
                    Log.WarnFormat("GetAllLoadedAssemblies", ex);
                }

                sb.Append(assemblyName + "<br />");
            }
            return sb.ToString();
        }


        [DllImport("user32.dll")]
        private static extern int SetForegroundWindow(IntPtr hwnd);
        [DllImport("user32.dll")]
        private static extern int IsIconic(IntPtr hwnd);
        [DllImport("user32.dll")]
        private static extern int OpenIcon(IntPtr hwnd);

        /// <summary>
        /// Liefert die installierten Frameworks Versionen
        /// </summary>
        /// <returns></returns>
        public static string GetFrameWorkVersions()
        {
            //http://msdn.microsoft.com/en-us/library/7bb9k27s(v=vs.80).aspx
            string frames = "";
            try
            {
                RegistryKey rkeyInstalled =
                    Registry.LocalMachine.OpenSubKey(@"Software\Microsoft\NET Framework Setup\NDP");
                // If the NDP key is missing, OpenSubKey returns null and this call throws, which
                // yields the fallback message.
                string[] subkeys = rkeyInstalled.GetSubKeyNames();
                // The key is closed as soon as the names are read; the loop below needs only the
                // string array.
                rkeyInstalled.Close();
                foreach (var t in subkeys)
                {
                    // Only subkeys whose names start with "v" are listed, each followed by "; ",
                    // so a result looks like "v2.0.50727; v4; " with a trailing separator.
                    if (t.StartsWith("v"))
                    {
                        frames += t + "; ";
                    }
                }
            }
            catch (Exception ex)
            {
                Log.Warn("GetFrameworkVersion",ex);
                frames = ".NET-Versions konnten nicht eingelesen werden.";
            }
            return frames;
        }

        public static DriveInfo GetDriveOfRunningApplication()
        {
            try
            {
                // BaseDirectory is the folder the application was loaded from; its root, for
                // example "C:\", selects the drive.
                DirectoryInfo p = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                return new DriveInfo(p.Root.FullName);
            }
            catch(Exception ex)
            {
                // A failure is written both to this class's logger and through Generics.Logging,
                // and the caller then gets null.
                Log.Warn("GetDriveOfRunningApplication",ex);
                CommonLib.Generics.Logging.LogMessage(ex);
            }
            return null;
        }
    }
}
