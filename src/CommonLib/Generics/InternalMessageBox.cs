/*
 * Implements a modal message box as a form. The constructor scales its size constants by the
 * current DPI and stores the message, title, button set and icon. Show runs PrepairBox (title,
 * icon and sound, size from the label, button layout), plays the sound and opens the dialog
 * modally, centred on a parent if one is given. Each button click sets DialogResult, stores the
 * choice under the box name when the check box is ticked, then closes. Escape takes the Cancel
 * path.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Media;
using System.Windows.Forms;
using Dortetia.Common;
using Dortetia.Common.Properties;

namespace CommonLib.Generics
{
    internal partial class InternalMessageBox : Form
    {
        #region Member

        /// <summary>
        /// Smallest content panel: 360 by 100 logical units, converted to device pixels in the
        /// constructor.
        /// </summary>
        private readonly Size MIN_SIZE;
        /// <summary>
        /// Padding added to the right of and below the label when the panel size is worked out.
        /// </summary>
        private readonly Size TEXT_OFFSET_DANACH;

        private readonly string message;
        private readonly string titel;

        private readonly MessageBoxButtons button;
        private readonly MessageBoxIcon icon;
        /// <summary>
        /// Stays null for MessageBoxIcon.None; PlaySound's catch then absorbs the resulting
        /// exception.
        /// </summary>
        private SystemSound sound;

        /// <summary>
        /// The order OK, Yes, No, Retry, Cancel is the left-to-right order in which SetButtons
        /// places the visible buttons.
        /// </summary>
        private readonly List<Button> buttonlist;
        private readonly string boxName;

        #endregion

        /// <summary>
        /// Runs once per process, so a DPI change after the first box does not switch the icon
        /// source.
        /// </summary>
        static InternalMessageBox()
        {
            IsDpiHigh = DpiAwareness.CurrentDpi > 96;
        }

        #region Construktoren
        static bool IsDpiHigh = false;    

        /// <summary>
        /// InitializeComponent must run first so the designer buttons exist before they go into
        /// buttonlist.
        /// </summary>
        internal InternalMessageBox(string message, string titel, MessageBoxButtons btn, MessageBoxIcon icon)
        {
            InitializeComponent();

            MIN_SIZE = new Size(DpiAwareness.LogicalToDeviceUnits(360), DpiAwareness.LogicalToDeviceUnits(100));
            TEXT_OFFSET_DANACH = new Size(DpiAwareness.LogicalToDeviceUnits(30), DpiAwareness.LogicalToDeviceUnits(40));

            buttonlist = new List<Button>();

            buttonlist.Add(dbtnOK);
            buttonlist.Add(dbtnYes);
            buttonlist.Add(dbtnNo);
            buttonlist.Add(dbtnRetry);
            buttonlist.Add(dbtnCancel);

            this.message = message;
            this.titel = titel;
            this.button = btn;
            this.icon = icon;
        }

        /// <summary>
        /// A non-empty boxName shows the check box and makes SaveShowAgainStatus store the answer.
        /// </summary>
        internal InternalMessageBox(string message, string titel, MessageBoxButtons btn, MessageBoxIcon icon,string boxName)
        :
        this(message, titel, btn, icon)
        {
            this.boxName = boxName;
        }

        #endregion

        #region Eigenschaften

        private Image MyIcon
        {
            set
            {
                pbIcon.Image = value;
            }
        }

        #endregion

        #region Methoden

        /// <summary>
        /// Order matters: DetermineTextAndBoxSize sets Width, which SetButtons then widens if the
        /// enabled buttons do not fit.
        /// </summary>
        private void PrepairBox()
        {
            Text = titel;

            DetermineIconAndSound();
            DetermineTextAndBoxSize();
            SetButtons();
        }

        /// <summary>
        /// Hides Form.Show and returns ShowDialog's result. Without a parent, StartPosition and
        /// TopMost stay as the caller set them, as Show_ScreenCenter relies on.
        /// </summary>
        public new DialogResult Show(IWin32Window parent = null)
        {
            PrepairBox();
            PlaySound();

            if (parent != null)
            {
                StartPosition = FormStartPosition.CenterParent;
                TopMost = false;
                return ShowDialog(parent);
            }
            else
            {
                return ShowDialog();
            }
        }

        private void DetermineIconAndSound()
        {
            switch (icon)
            {
                // MessageBoxIcon.Information is the same value as Asterisk, Error and Stop equal
                // Hand, and Warning equals Exclamation, so those are handled by these cases too.
                case MessageBoxIcon.Asterisk:
                    sound = SystemSounds.Asterisk;
                    // At high DPI the system icon is drawn as a bitmap; otherwise a fixed resource
                    // image is used.
                    MyIcon = IsDpiHigh ? SystemIcons.Asterisk.ToBitmap() : Resources.IconInfo32;
                    break;
                case MessageBoxIcon.Hand:
                    sound = SystemSounds.Hand;
                    MyIcon = IsDpiHigh ? SystemIcons.Hand.ToBitmap() : Resources.IconError_32;
                    break;
                case MessageBoxIcon.Exclamation:
                    sound = SystemSounds.Exclamation;
                    MyIcon = IsDpiHigh ? SystemIcons.Exclamation.ToBitmap() : Resources.IconWarning32;
                    break;
                case MessageBoxIcon.Question:
                    sound = SystemSounds.Exclamation;
                    MyIcon = IsDpiHigh ? SystemIcons.Question.ToBitmap() : Resources.IconQuestion_32;
                    break;
                default:
                    // No image is set, so the size line below is skipped and the picture box keeps
                    // its designer size.
                    return;
            }

            pbIcon.Size = new Size(pbIcon.Image.Width, pbIcon.Image.Height);
        }


        private void PlaySound()
        {
            try
            {
                sound.Play();
            }
            catch { }
        }

        private void DetermineTextAndBoxSize()
        {

            labelMessage.Text = message;

            // Uses the label's position and size after the text is set. Example at 96 DPI: a
            // 200x50 label at (60,20) gives width 290, raised to 360, and height 110, which is
            // kept.
            Point TEXT_LOCATION = new Point(labelMessage.Location.X, labelMessage.Location.Y);

            int neueBreite = TEXT_LOCATION.X + TEXT_OFFSET_DANACH.Width + labelMessage.Width;
            int neueHöhe = TEXT_LOCATION.Y + TEXT_OFFSET_DANACH.Height + labelMessage.Height;


            if (neueHöhe < MIN_SIZE.Height)
                neueHöhe = MIN_SIZE.Height;

            if (neueBreite < MIN_SIZE.Width)
                neueBreite = MIN_SIZE.Width;


            panelInhalt.Height = neueHöhe;
            panelInhalt.Width = neueBreite;

            this.Height = panelInhalt.Height + panelButtonArea.Height;
            this.Width = panelInhalt.Width;

            if (!String.IsNullOrEmpty(boxName))
            {
                checkBox.Visible = true;
                // Places the check box 28 logical units above the panel's bottom edge and grows
                // the form by 24 to make room.
                checkBox.Location = new Point(checkBox.Location.X, panelInhalt.Height - DpiAwareness.LogicalToDeviceUnits(28));
                this.Height += DpiAwareness.LogicalToDeviceUnits(24);
            }
        }

        private void SetButtons()
        {
            switch (button)
            {
                case MessageBoxButtons.OK:
                    dbtnOK.Enabled = true;
                    break;
                case MessageBoxButtons.OKCancel:
                    dbtnOK.Enabled = true;
                    dbtnCancel.Enabled = true;
                    break;
                case MessageBoxButtons.YesNoCancel:
                    dbtnCancel.Enabled = true;
                    dbtnYes.Enabled = true;
                    dbtnNo.Enabled = true;
                    break;
                case MessageBoxButtons.YesNo:
                    dbtnYes.Enabled = true;
                    dbtnNo.Enabled = true;
                    break;
                case MessageBoxButtons.RetryCancel:
                    dbtnRetry.Enabled = true;
                    dbtnCancel.Enabled = true;
                    break;
                default:
                    break;
            }

            // Sums only the widths of the enabled buttons; the 2-unit gaps added later are not
            // part of the sum.
            int buttonSize = 0;
            List<Button> buttonListVisible = new List<Button>();
            foreach (Button b in buttonlist)
            {
                if (b.Enabled == true)
                {
                    buttonListVisible.Add(b);
                    buttonSize += b.Width;
                }
            }

            // Keeps 30 logical units of margin on each side: two 75-pixel buttons at 96 DPI need a
            // width of at least 210.
            if (this.Width <= buttonSize + TEXT_OFFSET_DANACH.Width * 2)
                this.Width = buttonSize + TEXT_OFFSET_DANACH.Width * 2;


            // Starts the row so that the summed widths are centred: 360 wide with 150 of buttons
            // gives x = 105. Each button is centred vertically on y.
            int x = panelButtonArea.Width / 2 - buttonSize / 2;
            int y = panelButtonArea.Height / 2 + DpiAwareness.LogicalToDeviceUnits(5);
            foreach (Button b in buttonListVisible)
            {
                b.Location = new Point(x, y - b.Height / 2);
                x += b.Width + DpiAwareness.LogicalToDeviceUnits(2);
                b.Visible = true;
            }
        }

        private void dbtnOK_DesignButtonClicked(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.OK;
            
            SaveShowAgainStatus(DialogResult);

            Close();
        }

        private void dbtnCancel_DesignButtonClicked(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Cancel;

            SaveShowAgainStatus(DialogResult);

            Close();
        }

        private void dbtnNo_DesignButtonClicked(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.No;

            SaveShowAgainStatus(DialogResult);

            Close();
        }

        private void dbtnYes_DesignButtonClicked(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Yes;

            SaveShowAgainStatus(DialogResult);

            Close();
        }

        private void dbtnRetry_DesignButtonClicked(object sender, EventArgs e)
        {
            this.DialogResult = DialogResult.Retry;

            SaveShowAgainStatus(DialogResult);

            Close();
        }

        /// <summary>
        /// Saves under SHOW_AGAIN_ plus boxName. NewMessageBox.Show with a boxName returns a stored
        /// non-Cancel result without showing the box, so a stored Cancel never suppresses it.
        /// Errors and a null Benutzer are skipped, so the box still closes.
        /// </summary>
        private void SaveShowAgainStatus(DialogResult result)
        {
            try
            {
                if (checkBox.Checked)
                    NewMessageBox.Benutzer?.SaveDaten($"SHOW_AGAIN_{boxName}", result);
            }
            catch { }
        }

        /// <summary>
        /// Wired to the form and to every button, so Escape gives Cancel even when the Cancel
        /// button is not enabled.
        /// </summary>
        private void InternalMessageBox_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Escape)
                dbtnCancel_DesignButtonClicked(sender, e);
        }

        #endregion
    }
}
