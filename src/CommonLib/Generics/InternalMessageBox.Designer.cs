namespace CommonLib.Generics
{
    partial class InternalMessageBox
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InternalMessageBox));
            this.labelMessage = new System.Windows.Forms.Label();
            this.panelInhalt = new System.Windows.Forms.Panel();
            this.pbIcon = new System.Windows.Forms.PictureBox();
            this.panelButtonArea = new System.Windows.Forms.Panel();
            this.dbtnRetry = new System.Windows.Forms.Button();
            this.dbtnNo = new System.Windows.Forms.Button();
            this.dbtnCancel = new System.Windows.Forms.Button();
            this.dbtnYes = new System.Windows.Forms.Button();
            this.dbtnOK = new System.Windows.Forms.Button();
            this.pbSeparator = new System.Windows.Forms.PictureBox();
            this.checkBox = new System.Windows.Forms.CheckBox();
            this.panelInhalt.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).BeginInit();
            this.panelButtonArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbSeparator)).BeginInit();
            this.SuspendLayout();
            // 
            // labelMessage
            // 
            resources.ApplyResources(this.labelMessage, "labelMessage");
            this.labelMessage.Name = "labelMessage";
            // 
            // panelInhalt
            // 
            this.panelInhalt.BackColor = System.Drawing.SystemColors.Control;
            this.panelInhalt.Controls.Add(this.pbIcon);
            this.panelInhalt.Controls.Add(this.labelMessage);
            resources.ApplyResources(this.panelInhalt, "panelInhalt");
            this.panelInhalt.Name = "panelInhalt";
            // 
            // pbIcon
            // 
            this.pbIcon.BackColor = System.Drawing.SystemColors.Control;
            resources.ApplyResources(this.pbIcon, "pbIcon");
            this.pbIcon.Name = "pbIcon";
            this.pbIcon.TabStop = false;
            // 
            // panelButtonArea
            // 
            resources.ApplyResources(this.panelButtonArea, "panelButtonArea");
            this.panelButtonArea.Controls.Add(this.dbtnRetry);
            this.panelButtonArea.Controls.Add(this.dbtnNo);
            this.panelButtonArea.Controls.Add(this.dbtnCancel);
            this.panelButtonArea.Controls.Add(this.dbtnYes);
            this.panelButtonArea.Controls.Add(this.dbtnOK);
            this.panelButtonArea.Controls.Add(this.pbSeparator);
            this.panelButtonArea.Name = "panelButtonArea";
            // 
            // dbtnRetry
            // 
            this.dbtnRetry.Cursor = System.Windows.Forms.Cursors.Arrow;
            this.dbtnRetry.DialogResult = System.Windows.Forms.DialogResult.Retry;
            resources.ApplyResources(this.dbtnRetry, "dbtnRetry");
            this.dbtnRetry.Name = "dbtnRetry";
            this.dbtnRetry.Click += new System.EventHandler(this.dbtnRetry_DesignButtonClicked);
            this.dbtnRetry.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InternalMessageBox_KeyDown);
            // 
            // dbtnNo
            // 
            this.dbtnNo.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.dbtnNo, "dbtnNo");
            this.dbtnNo.Name = "dbtnNo";
            this.dbtnNo.Click += new System.EventHandler(this.dbtnNo_DesignButtonClicked);
            this.dbtnNo.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InternalMessageBox_KeyDown);
            // 
            // dbtnCancel
            // 
            this.dbtnCancel.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.dbtnCancel, "dbtnCancel");
            this.dbtnCancel.Name = "dbtnCancel";
            this.dbtnCancel.Click += new System.EventHandler(this.dbtnCancel_DesignButtonClicked);
            this.dbtnCancel.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InternalMessageBox_KeyDown);
            // 
            // dbtnYes
            // 
            this.dbtnYes.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.dbtnYes, "dbtnYes");
            this.dbtnYes.Name = "dbtnYes";
            this.dbtnYes.Click += new System.EventHandler(this.dbtnYes_DesignButtonClicked);
            this.dbtnYes.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InternalMessageBox_KeyDown);
            // 
            // dbtnOK
            // 
            this.dbtnOK.Cursor = System.Windows.Forms.Cursors.Arrow;
            resources.ApplyResources(this.dbtnOK, "dbtnOK");
            this.dbtnOK.Name = "dbtnOK";
            this.dbtnOK.Click += new System.EventHandler(this.dbtnOK_DesignButtonClicked);
            this.dbtnOK.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InternalMessageBox_KeyDown);
            // 
            // pbSeparator
            // 
            resources.ApplyResources(this.pbSeparator, "pbSeparator");
            this.pbSeparator.Name = "pbSeparator";
            this.pbSeparator.TabStop = false;
            // 
            // checkBox
            // 
            resources.ApplyResources(this.checkBox, "checkBox");
            this.checkBox.Name = "checkBox";
            this.checkBox.UseVisualStyleBackColor = true;
            // 
            // InternalMessageBox
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBox);
            this.Controls.Add(this.panelButtonArea);
            this.Controls.Add(this.panelInhalt);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InternalMessageBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.InternalMessageBox_KeyDown);
            this.panelInhalt.ResumeLayout(false);
            this.panelInhalt.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbIcon)).EndInit();
            this.panelButtonArea.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbSeparator)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.PictureBox pbIcon;
        private System.Windows.Forms.Label labelMessage;
        private System.Windows.Forms.PictureBox pbSeparator;
        private System.Windows.Forms.Panel panelInhalt;
        private System.Windows.Forms.Panel panelButtonArea;
        private System.Windows.Forms.Button dbtnOK;
        private System.Windows.Forms.Button dbtnCancel;
        private System.Windows.Forms.Button dbtnYes;
        private System.Windows.Forms.Button dbtnNo;
        private System.Windows.Forms.CheckBox checkBox;
        private System.Windows.Forms.Button dbtnRetry;
    }
}
