using System;
using System.IO;
using System.Reflection;
using System.Threading;
using EnergWatchITService;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ServiceTests
{
    internal static int PowerOffs()
    {
        string log = Path.Combine(Path.GetTempPath(), "WindowsController.log");
        return File.Exists(log) ? File.ReadAllLines(log).Length : 0;
    }

    static EnergyWatchITService Start(params string[] args)
    {
        EnergyWatchITService service = new EnergyWatchITService();
        typeof(EnergyWatchITService).GetMethod("OnStart", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(service, new object[] { args });
        return service;
    }

    [Fact]
    public void PowersOffOnlyInTheActiveScheduledMinute()
    {
        while (DateTime.Now.Second > 50) Thread.Sleep(1000);
        int before = PowerOffs();
        string now = DateTime.Now.ToString("HH:mm");
        Start("I" + now);
        Start("A" + DateTime.Now.AddMinutes(2).ToString("HH:mm"));
        Start();
        Thread.Sleep(2500);
        Assert.False(ShutdownActive.ShutdownStatus());
        Assert.Equal(before, PowerOffs());

        Start("A" + now);
        Thread.Sleep(2500);
        Assert.True(ShutdownActive.ShutdownStatus());
        Assert.Equal(before + 1, PowerOffs());
    }
}
