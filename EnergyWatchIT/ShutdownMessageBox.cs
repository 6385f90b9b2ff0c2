using System;
using System.Windows.Forms;
using Org.Mentalis.Utilities;

namespace EnergyWatchIT
{
    /// <summary>
    /// Shows itself modally from the constructor and counts down once a second; at 00:00 it powers
    /// the PC off and closes. Closing the box ends the countdown.
    /// </summary>
    public class ShutdownMessageBox : System.Windows.Forms.Form
    {
        private int iMinutes;
        private int iSeconds;
        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Label lblTime;
        private System.Windows.Forms.Timer timer1;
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
            this.components = new System.ComponentModel.Container();
            this.lblMessage = new System.Windows.Forms.Label();
            this.lblTime = new System.Windows.Forms.Label();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.AutoSize = true;
            this.lblMessage.Location = new System.Drawing.Point(12, 12);
            this.lblMessage.Name = "lblMessage";
            // 
            // lblTime
            // 
            this.lblTime.AutoSize = true;
            this.lblTime.Font = new System.Drawing.Font("Microsoft Sans Serif", 20F);
            this.lblTime.Location = new System.Drawing.Point(12, 40);
            this.lblTime.Name = "lblTime";
            // 
            // timer1
            // 
            this.timer1.Interval = 1000;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // ShutdownMessageBox
            // 
            this.ClientSize = new System.Drawing.Size(260, 90);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.lblTime);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ShutdownMessageBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.TopMost = true;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        public ShutdownMessageBox(string title, string message, string time, int minutes, int seconds)
        {
            InitializeComponent();
            this.Text = title;
            this.lblMessage.Text = message;
            this.lblTime.Text = time;
            iMinutes = minutes;
            iSeconds = seconds;
            timer1.Start();
            this.ShowDialog();
            timer1.Stop();
        }//End construct ShutdownMessageBox

        private void timer1_Tick(object sender, EventArgs e)
        {
            iSeconds--;
            if (iSeconds < 0)
            {
                iMinutes--;
                iSeconds = 59;
            }
            lblTime.Text = iMinutes.ToString("00") + ":" + iSeconds.ToString("00");
            if (iMinutes == 0 && iSeconds == 0)
            {
                WindowsController.ExitWindows(RestartOptions.PowerOff, false);
                this.Close();
            }
        }//end timer1_Tick
    }
}
