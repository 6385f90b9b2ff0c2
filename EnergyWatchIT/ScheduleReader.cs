using System;
using System.IO;
using System.Windows.Forms;
using EnergyWatchIT.Properties;
using System.Security.Principal;
using System.Xml.Serialization;
namespace EnergyWatchIT
{
    /// <summary>
    /// All work happens in the constructor, so each new instance reads the setting and runs the
    /// time check once.
    /// </summary>
    class ScheduleReader: IDisposable
    {
        private string DateTimeDetails;
        private string SystemDay;
        private string strScheduleShutdown;
        private DateTime TaskDateTime;
        #region Destructor and Dispose

        // Keep track of whether Dispose() has been called
        private bool disposed = false;

        // Implement IDisposable.
        // Do not make this method virtual.
        // A derived class should not be able to override this method.
        public void Dispose()
        {
            Dispose(true);

            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        // Dispose(bool disposing) executes in two distinct scenarios.
        // If disposing equals true, the method has been called directly
        // or indirectly by a user's code. Managed and unmanaged resources
        // can be disposed.
        // If disposing equals false, the method has been called by the
        // runtime from inside the finalizer and you should not reference
        // other objects. Only unmanaged resources can be disposed.
        private void Dispose(bool disposing)
        {
            // Check to see if Dispose has already been called.
            if (!this.disposed)
            {
                // If disposing equals true, dispose all managed
                // and unmanaged resources.
                if (disposing)
                {
                    // Dispose managed resources.
                }
                System.GC.Collect();
                // Set disposed flag to true.
                disposed = true;
            }
        }
        ~ScheduleReader()
        {
            Dispose(false);
        }
        #endregion
        private DateTime stamp = new DateTime();
        public ScheduleReader()
        {
            try
            {
                stamp = DateTime.Now;
                strScheduleShutdown = Settings.Default.scheduledShutDown;
                // The first character is the active marker and the rest is the time text. An empty
                // or null setting throws here, which leads to the catch that writes the default
                // file.
                if (strScheduleShutdown.Substring(0, 1) == "A" && Settings.Default.validrun == true)
                {
                    try
                    {
                        DateTimeDetails = strScheduleShutdown.Substring(1, strScheduleShutdown.Length - 1);
                        TaskDateTime = DateTime.Parse(DateTimeDetails);
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        // Runs from finally, but only when the time text parsed.
                        if (TaskDateTime != default(DateTime)) CheckScheduleTime();
                    }
                }
            }

            catch (Exception)
            {
                XmlSerializer writeSer = new XmlSerializer(typeof(string));
                using (FileStream fs = new FileStream(Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\EnergyWatchIT\Application Files\Schedule.xml", FileMode.Create, FileAccess.Write))
                {
                    // The leading "I" is not the active marker, so this default is inactive with
                    // time 18:00. FileMode.Create replaces any existing file.
                    writeSer.Serialize(fs, "I18:00"); fs.Close();
                }
            }
        }
        void CheckScheduleTime()
        {
            try
            {
                DateTime currentTime = DateTime.Now;
                // Only hour and minute are compared, so a time of 18:00 matches from 18:00:00 to
                // 18:00:59 on any day.
                if ((TaskDateTime.TimeOfDay.Hours == currentTime.TimeOfDay.Hours) && (TaskDateTime.TimeOfDay.Minutes == currentTime.TimeOfDay.Minutes))
                {
                    ShutdownMessageBox ms = new ShutdownMessageBox("SHUTDOWN", "Your PC will shutdown in:", "10:00", 9, 60);
                    ms.Dispose();
                }
            }
            catch (Exception)
            {
            }
        }
    }
    }
