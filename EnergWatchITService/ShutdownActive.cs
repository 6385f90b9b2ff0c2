namespace EnergWatchITService
{//START SHUTDOWNACTIVE
    public class ShutdownActive
    {
        /// <summary>
        /// Shared process-wide; stays false until SetShutdownStatus(true) marks a shutdown as under
        /// way.
        /// </summary>
        private static bool status;//True the staus is Computer about to Shutodwn, 

        public static void SetShutdownStatus(bool flag)
        {
            status = flag;
        }//end SetShutdownStatus

        public static bool ShutdownStatus()
        {
            return status;
        }//end ShutdownStatus
    }//END SHUTDOWNACTIVE
}
