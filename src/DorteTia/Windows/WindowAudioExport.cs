/*
 * Offers a modal dialog that sets options for exporting a FragenKatalog as MP3 audio and starts
 * the export into a chosen folder. The two pause sliders push their values to the exporter as they
 * move, while the two checkboxes are read only when Export is clicked. The dialog stays open after
 * an export until it is closed.
 */
using System;
using System.Windows.Forms;
using Dortetia.Common.Audio;
using Dortetia.Common.Fragen;

namespace Dortetia.Windows
{
    public class WindowAudioExport : Form
    {
        private readonly AudioExporter Exporter;

        private System.ComponentModel.IContainer components;

        private GroupBox gbOptions;

        private PictureBox pbXXX;

        private Label labelPauseAfterQ;

        private TrackBar tbPauseAfterQuestion;

        private CheckBox cbPlayNumber;

        private Label labelPauseAfterA;

        private TrackBar tbPauseAfterAnswer;

        private Button btnExport;

        private Button btnCancel;

        private CheckBox cbAsSingleFile;

        private Label labelInfo;

        private WindowAudioExport(FragenKatalog katalog)
            : this()
        {
            this.Exporter = new AudioExporter(katalog, null);
            this.labelInfo.Text = katalog.UnterTitel;
            this.Exporter.PlayQNumber = this.cbPlayNumber.Checked;
            // Running both handlers after the exporter exists copies the slider defaults, 2 and 6
            // seconds, into it and sets the label texts; any earlier, the exporter would still be
            // null.
            this.tbPauseAfterQuestion_Scroll(this, null);
            this.tbPauseAfterAnswer_Scroll(this, null);
        }

        internal WindowAudioExport()
        {
            // Builds only the controls; Exporter stays unset, so Show is the way to get a working
            // dialog.
            this.InitializeComponent();
        }

        public static DialogResult Show(FragenKatalog katalog)
        {
            if (katalog != null)
            {
                using (var window = new WindowAudioExport(katalog))
                {
                    return window.ShowDialog();
                }
            }

            // A null catalogue shows nothing and returns Abort.
            return DialogResult.Abort;
        }

        private void tbPauseAfterQuestion_Scroll(object sender, EventArgs e)
        {
            var format = "Pause nach der Fragestellung: {0} Sekunden";
            // Value 1 drops the final n of Sekunden, giving "1 Sekunde"; 0 and 2 to 60 keep the
            // plural.
            if (this.tbPauseAfterQuestion.Value == 1)
            {
                format = format.Substring(0, format.Length - 1);
            }

            this.labelPauseAfterQ.Text = string.Format(format, this.tbPauseAfterQuestion.Value);
            this.Exporter.PauseAfterQ = this.tbPauseAfterQuestion.Value;
        }

        private void tbPauseAfterAnswer_Scroll(object sender, EventArgs e)
        {
            var format = "Pause nach einer Antwort: {0} Sekunden";
            if (this.tbPauseAfterAnswer.Value == 1)
            {
                format = format.Substring(0, format.Length - 1);
            }

            this.labelPauseAfterA.Text = string.Format(format, this.tbPauseAfterAnswer.Value);
            this.Exporter.PauseAfterA = this.tbPauseAfterAnswer.Value;
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            using (var dlg = new FolderBrowserDialog
                          {
                              ShowNewFolderButton = true
                          })
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    // The checkboxes have no change handler, so their state is copied here at
                    // export time.
                    this.Exporter.PlayQNumber = this.cbPlayNumber.Checked;
                    this.Exporter.AsSingleFile = this.cbAsSingleFile.Checked;
                    this.Exporter.Export(dlg.SelectedPath);
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closing a modal form with no DialogResult set makes ShowDialog return Cancel.
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Both sliders run from 0 to 60 seconds; the label texts set here are replaced by the
        /// constructor's handler calls.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(WindowAudioExport));
            this.gbOptions = new GroupBox();
            this.labelPauseAfterA = new Label();
            this.labelPauseAfterQ = new Label();
            this.tbPauseAfterAnswer = new TrackBar();
            this.tbPauseAfterQuestion = new TrackBar();
            this.cbAsSingleFile = new CheckBox();
            this.cbPlayNumber = new CheckBox();
            this.pbXXX = new PictureBox();
            this.btnExport = new Button();
            this.btnCancel = new Button();
            this.labelInfo = new Label();
            this.gbOptions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)this.tbPauseAfterAnswer).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.tbPauseAfterQuestion).BeginInit();
            ((System.ComponentModel.ISupportInitialize)this.pbXXX).BeginInit();
            this.SuspendLayout();

            // gbOptions
            this.gbOptions.Controls.Add(this.labelPauseAfterA);
            this.gbOptions.Controls.Add(this.labelPauseAfterQ);
            this.gbOptions.Controls.Add(this.tbPauseAfterAnswer);
            this.gbOptions.Controls.Add(this.tbPauseAfterQuestion);
            this.gbOptions.Controls.Add(this.cbAsSingleFile);
            this.gbOptions.Controls.Add(this.cbPlayNumber);
            this.gbOptions.Location = new System.Drawing.Point(16, 120);
            this.gbOptions.Name = "gbOptions";
            this.gbOptions.Size = new System.Drawing.Size(568, 232);
            this.gbOptions.TabIndex = 0;
            this.gbOptions.TabStop = false;
            this.gbOptions.Text = "Optionen";

            // labelPauseAfterA
            this.labelPauseAfterA.AutoSize = true;
            this.labelPauseAfterA.Location = new System.Drawing.Point(16, 121);
            this.labelPauseAfterA.Name = "labelPauseAfterA";
            this.labelPauseAfterA.Size = new System.Drawing.Size(213, 14);
            this.labelPauseAfterA.TabIndex = 2;
            this.labelPauseAfterA.Text = "Pause nach der Antwort in Sekunden";

            // labelPauseAfterQ
            this.labelPauseAfterQ.AutoSize = true;
            this.labelPauseAfterQ.Location = new System.Drawing.Point(16, 59);
            this.labelPauseAfterQ.Name = "labelPauseAfterQ";
            this.labelPauseAfterQ.Size = new System.Drawing.Size(239, 14);
            this.labelPauseAfterQ.TabIndex = 2;
            this.labelPauseAfterQ.Text = "Pause nach der Fragestellung in Sekunden";

            // tbPauseAfterAnswer
            this.tbPauseAfterAnswer.Location = new System.Drawing.Point(12, 141);
            this.tbPauseAfterAnswer.Maximum = 60;
            this.tbPauseAfterAnswer.Name = "tbPauseAfterAnswer";
            this.tbPauseAfterAnswer.Size = new System.Drawing.Size(544, 45);
            this.tbPauseAfterAnswer.TabIndex = 1;
            this.tbPauseAfterAnswer.Value = 6;
            this.tbPauseAfterAnswer.Scroll += new EventHandler(this.tbPauseAfterAnswer_Scroll);

            // tbPauseAfterQuestion
            this.tbPauseAfterQuestion.Location = new System.Drawing.Point(12, 79);
            this.tbPauseAfterQuestion.Maximum = 60;
            this.tbPauseAfterQuestion.Name = "tbPauseAfterQuestion";
            this.tbPauseAfterQuestion.Size = new System.Drawing.Size(544, 45);
            this.tbPauseAfterQuestion.TabIndex = 1;
            this.tbPauseAfterQuestion.Value = 2;
            this.tbPauseAfterQuestion.Scroll += new EventHandler(this.tbPauseAfterQuestion_Scroll);

            // cbAsSingleFile
            this.cbAsSingleFile.AutoSize = true;
            this.cbAsSingleFile.Checked = true;
            this.cbAsSingleFile.CheckState = CheckState.Checked;
            this.cbAsSingleFile.Location = new System.Drawing.Point(20, 186);
            this.cbAsSingleFile.Name = "cbAsSingleFile";
            this.cbAsSingleFile.Size = new System.Drawing.Size(234, 18);
            this.cbAsSingleFile.TabIndex = 0;
            this.cbAsSingleFile.Text = "Frage und Antwort in einer Mp3-Datei";
            this.cbAsSingleFile.UseVisualStyleBackColor = true;

            // cbPlayNumber
            this.cbPlayNumber.AutoSize = true;
            this.cbPlayNumber.Checked = true;
            this.cbPlayNumber.CheckState = CheckState.Checked;
            this.cbPlayNumber.Location = new System.Drawing.Point(20, 31);
            this.cbPlayNumber.Name = "cbPlayNumber";
            this.cbPlayNumber.Size = new System.Drawing.Size(150, 18);
            this.cbPlayNumber.TabIndex = 0;
            this.cbPlayNumber.Text = "Fragenummer vorlesen";
            this.cbPlayNumber.UseVisualStyleBackColor = true;

            // pbXXX
            this.pbXXX.BorderStyle = BorderStyle.Fixed3D;
            this.pbXXX.Location = new System.Drawing.Point(16, 70);
            this.pbXXX.Name = "pbXXX";
            this.pbXXX.Size = new System.Drawing.Size(568, 43);
            this.pbXXX.TabIndex = 1;
            this.pbXXX.TabStop = false;

            // btnExport
            this.btnExport.Anchor = AnchorStyles.Bottom;
            this.btnExport.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnExport.Location = new System.Drawing.Point(180, 366);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(114, 37);
            this.btnExport.TabIndex = 2;
            this.btnExport.Text = "Exportieren";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new EventHandler(this.btnExport_Click);

            // btnCancel
            this.btnCancel.Anchor = AnchorStyles.Bottom;
            this.btnCancel.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.btnCancel.Location = new System.Drawing.Point(300, 366);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(114, 37);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "Schließen";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);

            // labelInfo
            this.labelInfo.BackColor = System.Drawing.SystemColors.Info;
            this.labelInfo.BorderStyle = BorderStyle.Fixed3D;
            this.labelInfo.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, 0);
            this.labelInfo.Location = new System.Drawing.Point(16, 13);
            this.labelInfo.Name = "labelInfo";
            this.labelInfo.Padding = new Padding(3);
            this.labelInfo.Size = new System.Drawing.Size(568, 50);
            this.labelInfo.TabIndex = 3;
            this.labelInfo.Text = "Info";

            // WindowAudioExport
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 14F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(599, 415);
            this.Controls.Add(this.labelInfo);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnExport);
            this.Controls.Add(this.pbXXX);
            this.Controls.Add(this.gbOptions);
            this.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.FormBorderStyle = FormBorderStyle.FixedSingle;
            this.Icon = (System.Drawing.Icon)resources.GetObject("$this.Icon");
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "WindowAudioExport";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "Audioexport";
            this.gbOptions.ResumeLayout(false);
            this.gbOptions.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)this.tbPauseAfterAnswer).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.tbPauseAfterQuestion).EndInit();
            ((System.ComponentModel.ISupportInitialize)this.pbXXX).EndInit();
            this.ResumeLayout(false);
        }
    }
}
