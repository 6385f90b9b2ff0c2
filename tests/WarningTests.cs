/*
 * Tests the scheduled warning box and its countdown. The schedule and validrun settings are set
 * through the indexer, and then the code that opens a modal box is run. The box is closed from a
 * WinForms timer, which ticks inside the modal message loop that ShowDialog pumps.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using EnergyWatchIT;
using EnergyWatchIT.Properties;
using Xunit;

public class WarningTests
{
    // Runs open and closes the box it shows after the given time; returns the title of the box it closed.
    static string CloseBoxAfter(int milliseconds, Action open)
    {
        string title = null;
        // A WinForms timer is needed here because open() blocks in ShowDialog, and only the UI
        // message loop can still run this handler.
        System.Windows.Forms.Timer closer = new System.Windows.Forms.Timer();
        closer.Interval = milliseconds;
        closer.Tick += delegate
        {
            // The timer is stopped first, so that at most one form is closed per call.
            closer.Stop();
            if (Application.OpenForms.Count > 0)
            {
                // The title stays null when no form is open at the tick, meaning none was shown or
                // it already closed itself.
                title = Application.OpenForms[0].Text;
                Application.OpenForms[0].Close();
            }
        };
        closer.Start();
        open();
        closer.Dispose();
        return title;
    }

    static string Warn(string schedule, bool validrun)
    {
        Settings.Default["scheduledShutDown"] = schedule;
        Settings.Default["validrun"] = validrun;
        // Creating and disposing a ScheduleReader is enough to run one schedule check, as
        // Program's timer handler does.
        return CloseBoxAfter(500, () => new ScheduleReader().Dispose());
    }

    [Fact]
    public void WarnsInTheActiveMinuteOfAValidRunOnly()
    {
        while (DateTime.Now.Second > 55) Thread.Sleep(1000);
        string now = DateTime.Now.ToString("HH:mm");
        Assert.Null(Warn("A" + now, false));
        Assert.Null(Warn("I" + now, true));
        Assert.Null(Warn("A" + DateTime.Now.AddMinutes(2).ToString("HH:mm"), true));
        // Only an active schedule for the current minute with validrun true shows the SHUTDOWN
        // box.
        Assert.Equal("SHUTDOWN", Warn("A" + now, true));
    }

    [Fact]
    public void CountdownPowersOffAtZeroAndCloses()
    {
        int before = ServiceTests.PowerOffs();
        // Starting at 0:02, the first tick shows 00:01 and the second shows 00:00, which requests
        // power-off and closes the box. This happens about two seconds in, before the five-second
        // closer, so the title is null.
        Assert.Null(CloseBoxAfter(5000, () => new ShutdownMessageBox("SHUTDOWN", "Your PC will shutdown in:", "00:02", 0, 2).Dispose()));
        Assert.Equal(before + 1, ServiceTests.PowerOffs());
    }

    [Fact]
    public void EmptyScheduleWritesTheInactiveDefault()
    {
        // This is the folder that Program.Main creates under the user's documents.
        string file = Environment.GetFolderPath(Environment.SpecialFolder.Personal) + @"\EnergyWatchIT\Application Files\Schedule.xml";
        File.Delete(file);
        Warn("", true);
        using (Stream stream = File.OpenRead(file))
            Assert.Equal("I18:00", new XmlSerializer(typeof(string)).Deserialize(stream));
        File.Delete(file);
    }
}
