using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using CommonLib.Shared;
using Dortetia.Common;
using Dortetia.Common.Properties;

namespace CommonLib.Generics
{
	public static class NewMessageBox
	{
		public static IBenutzerdaten Benutzer { get; set; }

		public static DialogResult Show(string message, string titel, MessageBoxButtons btn, MessageBoxIcon icon, object parent = null)
		{
			using (InternalMessageBox box = new InternalMessageBox(message, titel, btn, icon))
			{
				return ShowBox(box, parent);
			}
		}

		private static DialogResult ShowBox(InternalMessageBox box, object parent = null)
		{
			if (parent != null)
			{
				if (parent is IWin32Window)
				{
					return box.Show((IWin32Window)parent);
				}
				if (parent is Control)
				{
					Form form = ((Control)parent).FindForm();
					if (form != null)
						return box.Show(form);
				}
			}

			var hwnd = Process.GetCurrentProcess().MainWindowHandle;
			if (hwnd != IntPtr.Zero)
			{
				var form = Control.FromHandle(hwnd)?.FindForm();
				if (form != null)
					return box.Show(form);
			}

			return box.Show(null);
		}

		public static DialogResult Show(string message, string titel, MessageBoxIcon icon, object parent = null)
		{
			return Show(message, titel, MessageBoxButtons.OK, icon, parent);
		}

		/// <summary>
		/// Wenn eingestellt vorher prüfen, ob die Nachricht überhaupt angezeigt werden muss
		/// Entscheidung Speichern.
		/// </summary>
		public static DialogResult Show(string message, string titel, MessageBoxButtons btn, MessageBoxIcon icon, string boxName)
		{
			try
			{
				// wenn kein Benutzer verfügbar ist, dann immer Meldung ausgeben
				if ((Benutzer == null)
					// wenn die MessageBox noch nicht unterdrückt wurde, Meldung ausgeben
					|| (Benutzer.GetDaten<DialogResult>($"SHOW_AGAIN_{boxName}", DialogResult.Cancel) == DialogResult.Cancel))
				{
					using (InternalMessageBox box = new InternalMessageBox(message, titel, btn, icon, boxName))
					{
						return ShowBox(box, null);
					}
				}
				else
				{
					return Benutzer.GetDaten($"SHOW_AGAIN_{boxName}", DialogResult.Cancel);
				}
			}
			catch
			{ }
			// Without a readable choice the message is shown all the same.
			return Show(message, titel, btn, icon);
		}

		public static DialogResult Show_ScreenCenter(string message, string titel, MessageBoxButtons btn, MessageBoxIcon icon)
		{
			using (InternalMessageBox box = new InternalMessageBox(message, titel, btn, icon)
			{
				ShowInTaskbar = true,
				StartPosition = FormStartPosition.CenterScreen,
				TopMost = true
			})
			{
				return box.Show(null);
			}
		}

		public static Bitmap SeparatorBlau
		{
			get { return CommonLibRes.Separator_Blau; }
		}

		/// <summary>
		/// Zeigt einen Dialog zur Information vor dem ersten Start des Programms an.
		/// </summary>
		public static void ShowDemoMessageBox()
		{
			using (InternalMessageBox box = new InternalMessageBox(string.Format(CommonLibRes.Ids_DemoInfoText, DiagnosticInfo.ProductTitleByDesign), CommonLibRes.Ids_DemoInfoTitel, MessageBoxButtons.OK, MessageBoxIcon.Asterisk))
			{
				box.Show();
			}
		}
	}
}
