namespace EnergWatchITService
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            System.ServiceProcess.ServiceBase[] ServicesToRun;
            ServicesToRun = new System.ServiceProcess.ServiceBase[] { new EnergyWatchITService() };
            // Run blocks while the Service Control Manager hosts the service; launching the exe
            // directly won't start it.
            System.ServiceProcess.ServiceBase.Run(ServicesToRun);
        }//End Main
    }
}
