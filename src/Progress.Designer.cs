namespace Preloader
{
    partial class Progress
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.windows8Theme1 = new Telerik.WinControls.Themes.Windows8Theme();
            this.radLabelStatus = new Telerik.WinControls.UI.RadLabel();
            this.radProgressBarStatus = new Telerik.WinControls.UI.RadProgressBar();
            this.bgwMain = new System.ComponentModel.BackgroundWorker();
            ((System.ComponentModel.ISupportInitialize)(this.radLabelStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.radProgressBarStatus)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            // 
            // windows8Theme1
            // 
            // 
            // radLabelStatus
            // 
            this.radLabelStatus.Location = new System.Drawing.Point(13, 13);
            this.radLabelStatus.Name = "radLabelStatus";
            this.radLabelStatus.Size = new System.Drawing.Size(171, 18);
            this.radLabelStatus.TabIndex = 0;
            this.radLabelStatus.Text = "Preparing to launch Commence...";
            // 
            // radProgressBarStatus
            // 
            this.radProgressBarStatus.Location = new System.Drawing.Point(13, 38);
            this.radProgressBarStatus.Name = "radProgressBarStatus";
            this.radProgressBarStatus.Size = new System.Drawing.Size(497, 24);
            this.radProgressBarStatus.TabIndex = 1;
            // 
            // bgwMain
            // 
            this.bgwMain.WorkerReportsProgress = true;
            this.bgwMain.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwMain_DoWork);
            this.bgwMain.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgwMain_ProgressChanged);
            this.bgwMain.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwMain_RunWorkerCompleted);
            // 
            // Progress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(522, 83);
            this.ControlBox = false;
            this.Controls.Add(this.radProgressBarStatus);
            this.Controls.Add(this.radLabelStatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Margin = new System.Windows.Forms.Padding(4);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Progress";
            this.RootElement.ApplyShapeToControl = true;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Commence Loader";
            this.ThemeName = "Windows8";
            this.Load += new System.EventHandler(this.Progress_Load);
            ((System.ComponentModel.ISupportInitialize)(this.radLabelStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.radProgressBarStatus)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private Telerik.WinControls.Themes.Windows8Theme windows8Theme1;
        private Telerik.WinControls.UI.RadLabel radLabelStatus;
        private Telerik.WinControls.UI.RadProgressBar radProgressBarStatus;
        private System.ComponentModel.BackgroundWorker bgwMain;
    }
}
