using System;
using System.Management;
using Org.Mentalis.Utilities;
namespace EnergWatchITService
{
    public class ScheduleReader : IDisposable
    {
        // Flag: Has Dispose already been called? 
        bool disposed = false;
        public ScheduleReader(string strScheduleShutdown)
        {
            try
            {//start overall try
                if (strScheduleShutdown.Substring(0, 1) == "A")
                {
                    try
                    {
                        DateTimeDetails = strScheduleShutdown.Substring(1);
                        TaskDateTime = DateTime.Parse(DateTimeDetails);
                    }
                    catch (Exception)
                    {
                    }
                    finally
                    {
                        if (TaskDateTime != default(DateTime)) CheckScheduleTime();
                    }
                }                   
            }//end overall try
            catch (Exception)
            {
            }

        }

        public static bool Shutdowncheck = false;
        private string DateTimeDetails;
        private DateTime TaskDateTime;
        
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

                // Note disposing has been done.
                GC.Collect();
                disposed = true;
            }
        }///end Dispose

        // Use C# destructor syntax for finalization code.
        // This destructor will run only if the Dispose method 
        // does not get called.
        // It gives your base class the opportunity to finalize.
        // Do not provide destructors in types derived from this class.
        ~ScheduleReader()
        {
            // Do not re-create Dispose clean-up code here. 
            // Calling Dispose(false) is optimal in terms of 
            // readability and maintainability.
            Dispose(false);
        }///end destructor

        /// <summary>
        /// checks to see if the schedule task time have been reached, if so it shutsdown
        /// </summary>
        private void CheckScheduleTime()
        {
            try
            {//start overall try
                if ((TaskDateTime.TimeOfDay.Hours == System.DateTime.Now.TimeOfDay.Hours) && (TaskDateTime.TimeOfDay.Minutes == System.DateTime.Now.TimeOfDay.Minutes))
                {
                    try
                    {//Start 1st In Try
                        /*Set flag to true that we are shutting down through the timestamps*/
                        ShutdownActive.SetShutdownStatus(true);
                        /*Get computer using WMI*/
                        ManagementBaseObject outParams = null;
                        ManagementClass OpSystem = new ManagementClass("Win32_OperatingSystem");
                        OpSystem.Get();
                        OpSystem.Scope.Options.EnablePrivileges = true;
                        /*power off*/
                        ManagementBaseObject inParams = OpSystem.GetMethodParameters("Win32Shutdown");
                        inParams["Flags"] = "1";
                        inParams["Reserved"] = "0";
                        foreach (ManagementObject manObj in OpSystem.GetInstances())
                        {
                            outParams = manObj.InvokeMethod("Win32Shutdown", inParams, null);
                        }//end foreach
                    }//End 1st in Try
                    catch (Exception ex)
                    {
                    }
                    finally
                    {//start finally
                        try
                        {
                            WindowsController.ExitWindows(RestartOptions.PowerOff, false);//This should work on most PCs
                        }
                        catch (Exception ex)
                        {
                        }
                    }//end Finally
                }
            }//end overall try
            catch (Exception ex)
            {
            }            
        }//end CheckScheduleTime
    }//end ScheduleReader
}
