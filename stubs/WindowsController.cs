// Stand-in for Org.Mentalis.Utilities.WindowsController. Powering the machine off is a device
// function and is not rebuilt here: ExitWindows appends one line (time, option, force) to
// WindowsController.log in the temp folder, so a run shows that the power-off was asked for.
using System;
using System.IO;

namespace Org.Mentalis.Utilities
{
    public enum RestartOptions
    {
        PowerOff
    }

    public class WindowsController
    {
        public static void ExitWindows(RestartOptions how, bool force)
        {
            File.AppendAllText(Path.Combine(Path.GetTempPath(), "WindowsController.log"), DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + how + " " + force + Environment.NewLine);
        }//end ExitWindows
    }
}
