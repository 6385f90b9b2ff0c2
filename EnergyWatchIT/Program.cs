using System;
using System.IO;
using System.Windows.Forms;

namespace EnergyWatchIT
{
    static class Program
    {
        private static Timer timer = new Timer();

        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Directory.CreateDirectory(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\EnergyWatchIT\Application Files");
            timer.Interval = 30000;
            timer.Tick += new EventHandler(OnElapsedTime);
            timer.Start();
            Application.Run();
        }//End Main

        private static void OnElapsedTime(object sender, EventArgs e)
        {
            // Stopped while a check runs: the countdown box is modal and the timer ticks inside it.
            timer.Stop();
            using (ScheduleReader schRead = new ScheduleReader())
            {
            }
            timer.Start();
        }//End OnElapsedTime
    }
}
