using System;
using System.Threading;
using System.ServiceProcess;

namespace EnergWatchITService
{
    public class EnergyWatchITService : System.ServiceProcess.ServiceBase
    {
        private System.Threading.Timer timer;
        private string strScheduleShutdown;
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.CanShutdown = true;
            this.ServiceName = "EnergyWatchITService";
        }
        private System.ServiceProcess.ServiceController service = new System.ServiceProcess.ServiceController("EnergyWatchITService");
        #endregion

        public EnergyWatchITService()
        {
            // This call is required by the Designer.
            InitializeComponent();
        }//End construct EnergyWatchITService

        protected override void OnStart(string[] args)
        {
            try
            {
                // Usage-file errors are swallowed here so that they cannot stop the schedule timer
                // from starting.
                SystemUsage.SystemStartup();
                this.EventLog.WriteEntry("Up time this week: " + SystemUsage.DisplayWeeklyUpTime());
            }
            catch (Exception)
            {
            }
            try
            {                
                // With no start argument this indexing throws, so the status reset and the timer
                // below are both skipped and no schedule checks ever run.
                strScheduleShutdown = args[0];
                ShutdownActive.SetShutdownStatus(false);
                // The first tick comes after 1 second and later ticks every 30 seconds, each on a
                // thread-pool thread.
                timer = new System.Threading.Timer(new System.Threading.TimerCallback(OnElapsedTime), null, 1000, 30000);
            }
            catch (Exception)
            {
            }
        }//end OnStart

        private void OnElapsedTime(object source)
        {
            // The using block is empty, so each tick's effect comes only from constructing and
            // disposing the reader with the start argument.
            using (ScheduleReader schRead = new ScheduleReader(strScheduleShutdown))
            {
            }
        }//End OnElapsedTime

        protected override void OnStop()
        {

        }//End OnStop

        protected override void OnShutdown()
        {
            if (ScheduleReader.Shutdowncheck == false)
            {
                
            }
            
            // The shutdown flag is set before the usage file records the shutdown time.
            ShutdownActive.SetShutdownStatus(true);
            SystemUsage.SystemShutdown();
            base.OnShutdown();
        }//End OnShutdown
    }
}
