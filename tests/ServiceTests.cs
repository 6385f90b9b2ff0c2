/*
 * Tests EnergyWatchITService by invoking its non-public OnStart and OnShutdown through reflection.
 * Power-off requests are counted as lines in the temp-folder log that ExitWindows appends to.
 * Usage is checked by reading back the binary-serialized list in the EWITTMP temp folder. Parallel
 * runs are turned off because these tests share that log, the static shutdown status and the
 * settings.
 */
using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using EnergWatchITService;
using EnergWatchITservice;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ServiceTests
{
    /// <summary>
    /// The result is 0 when the log does not exist yet. Tests compare counts taken before and after
    /// an action, so older lines do not matter.
    /// </summary>
    internal static int PowerOffs()
    {
        string log = Path.Combine(Path.GetTempPath(), "WindowsController.log");
        return File.Exists(log) ? File.ReadAllLines(log).Length : 0;
    }

    /// <summary>
    /// The arguments are wrapped so that OnStart receives them as a single string[] parameter.
    /// </summary>
    static EnergyWatchITService Start(params string[] args)
    {
        EnergyWatchITService service = new EnergyWatchITService();
        Call(service, "OnStart", new object[] { args });
        return service;
    }

    static void Call(EnergyWatchITService service, string method, params object[] args)
    {
        typeof(EnergyWatchITService).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, args);
    }

    [Fact]
    public void PowersOffOnlyInTheActiveScheduledMinute()
    {
        while (DateTime.Now.Second > 50) Thread.Sleep(1000);
        // The wait above leaves at least about ten seconds in the current minute. This lets now
        // stay the current minute through both 2.5-second sleeps.
        int before = PowerOffs();
        string now = DateTime.Now.ToString("HH:mm");
        Start("I" + now);
        Start("A" + DateTime.Now.AddMinutes(2).ToString("HH:mm"));
        // These three starts cover an inactive current minute, an active minute two ahead and no
        // arguments. None of them may power off or set the shutdown status.
        Start();
        Thread.Sleep(2500);
        Assert.False(ShutdownActive.ShutdownStatus());
        Assert.Equal(before, PowerOffs());

        // Only an active schedule for the current minute should log exactly one power-off.
        Start("A" + now);
        Thread.Sleep(2500);
        Assert.True(ShutdownActive.ShutdownStatus());
        Assert.Equal(before + 1, PowerOffs());
    }

    [Fact]
    public void RecordsThisWeeksUpTimeFromStartToShutdown()
    {
        // The usage file is seeded with one record from two weeks ago. It should not survive into
        // this week's list.
        string file = Path.GetTempPath() + "EWITTMP\\UserUseage.osl";
        Directory.CreateDirectory(Path.GetTempPath() + "EWITTMP\\");
        usageList twoWeeksAgo = new usageList();
        twoWeeksAgo.Add_Record(new useageItem(DateTime.Now.AddDays(-14), DateTime.Now.AddDays(-14).AddHours(1)));
        using (Stream stream = File.Create(file))
            new BinaryFormatter().Serialize(stream, twoWeeksAgo);

        EnergyWatchITService service = Start();
        Thread.Sleep(1500);
        Call(service, "OnShutdown");
        Assert.True(service.CanShutdown);
        Assert.True(ShutdownActive.ShutdownStatus());

        usageList list;
        using (Stream stream = File.OpenRead(file))
            list = (usageList)new BinaryFormatter().Deserialize(stream);
        // Last index 0 means the list holds only the record for this run.
        Assert.Equal(0, list.getLastIndex());
        Assert.True(list.getItem(0).getShutdownTime() > list.getItem(0).getStartupTime());
        string total = SystemUsage.DisplayWeeklyUpTime();
        // The run lasted about 1.5 seconds. Days, hours and minutes should be zero and seconds
        // non-zero.
        Assert.StartsWith("0 Days,0 Hours,0 Mins,", total);
        Assert.DoesNotContain(",0 Secs.", total);
    }

    [Fact]
    public void InstallTurnsThePrefixPlaceholderIntoDemo()
    {
        // Install should rewrite the config file and replace the PCPrefix placeholder with DEMO.
        string config = ProjectInstaller.getConfigFilePath();
        File.Delete(config);
        new ProjectInstaller().Install(new Hashtable());
        string text = File.ReadAllText(config);
        File.Delete(config);
        Assert.Contains("DEMO", text);
        Assert.DoesNotContain("PCPrefix", text);
    }
}
