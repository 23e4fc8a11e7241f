/*
 * Tests the Zendeto analytics library running on the Player host. ControllerTests share one
 * Controller, built once after the engine starts and a DK2 headset is plugged in. They check that
 * Start connects, fills the metric pool and pings later, or only warns when the app id or secret
 * is missing. LibraryTests check the pieces one by one: the engine and headset factories, the
 * metrics each headset adds, the logger's queue and plugins, the metric pool, the rounded average
 * and random strings. Results are read from UnityLog, Recorder plugins and the singleton pool,
 * which hold state across tests, so tests look for lines or compare counts.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Ovr;
using UnityEngine;
using Xunit;
using Zendeto;
using Zendeto.Device;
using Zendeto.Engine;
using Zendeto.Log;
using Zendeto.Metric;

public class ControllerTests
{
    /// <summary>
    /// Shared by both ControllerTests tests; Built fills it on its first call only, so the engine
    /// start and headset plug happen once per run.
    /// </summary>
    private static Controller controller;

    /// <summary>The game's start: the engine runs and an Oculus DK2 is plugged in before the controller is built.</summary>
    private static Controller Built()
    {
        if (controller == null)
        {
            Player.Start();
            // The DK2 type and the SN-TEST serial are what the ping is later expected to carry as
            // deviceModel=Oculus DK2 and device_id=SN-TEST.
            Hmd.plugged = new Hmd(HmdType.DK2, "SN-TEST");
            controller = Controller.Instance;
        }
        return controller;
    }

    /// <summary>
    /// Checks the shared log every 100 ms for up to seconds*10 tries (5 seconds gives 50 tries) and
    /// returns the first logged line beginning with start, or null if none shows up in time.
    /// </summary>
    private static string WaitFor(string start, int seconds)
    {
        for (int i = 0; i < seconds * 10; i++, Thread.Sleep(100))
        {
            string line = UnityLog.lines.Select(l => l.line).FirstOrDefault(l => l.StartsWith(start));
            if (line != null) return line;
        }
        return null;
    }

    [Fact]
    public void StartCreatesTheMetricsConnectsAndPingsOneIntervalLater()
    {
        Built().Start("app-1", "secret-1");
        // Steps 1.5 s of 1/60 s frames, about 90 frames, which matches the frameRate=60 that the
        // ping is expected to report.
        Scene.Run(1.5f);

        Assert.StartsWith("ZendetoVR : connected as app app-1", WaitFor("ZendetoVR : connected", 5));
        // Read the pool only once connected: until then the poll thread may still be adding the headset's metrics.
        Assert.Contains(MetricPool.Instance.GetListOfStaticMetrics(), m => m.Key == "processorCount" && m.Value == Environment.ProcessorCount.ToString());
        // The first ping must not appear within 15 s but must appear within the following 10 s,
        // which places it roughly 15 to 25 s after Start.
        Assert.Null(WaitFor("ZendetoVR : ping 1 of app app-1", 15));
        string ping = WaitFor("ZendetoVR : ping 1 of app app-1", 10);
        // Each metric is matched with a leading space, so a key cannot pass by being the tail of a
        // longer key.
        foreach (string metric in new[] { "device_id=SN-TEST", "deviceModel=Oculus DK2", "latency=0", "frameRate=60", "pingsSent=0", "qualityLevel=0" })
        {
            Assert.Contains(" " + metric, ping);
        }
    }

    [Fact]
    public void StartWithoutAppIdOrSecretWarnsAndStartsNothing()
    {
        Controller built = Built();
        // The count before the calls is kept, so the test works whatever earlier tests put into
        // the shared pool.
        int metrics = MetricPool.Instance.GetListOfStaticMetrics().Count + MetricPool.Instance.GetListOfDynamicMetrics().Count;

        built.Start(null, "secret");
        built.Start("", "secret");
        built.Start("app", null);
        built.Start("app", "");
        // Gives any background work a call might have started time to add metrics before the count
        // is compared.
        Thread.Sleep(500);

        // Null and empty values count as missing alike; two calls lack the id and two lack the
        // secret, so each warning is expected exactly twice.
        Assert.Equal(2, UnityLog.lines.Count(l => l == ("ZendetoVR : App ID is not defined, please check Zendeto VR parameters", LogType.Warning)));
        Assert.Equal(2, UnityLog.lines.Count(l => l == ("ZendetoVR : App Secret is not defined, please check Zendeto VR parameters", LogType.Warning)));
        Assert.Equal(metrics, MetricPool.Instance.GetListOfStaticMetrics().Count + MetricPool.Instance.GetListOfDynamicMetrics().Count);
    }
}

public class LibraryTests
{
    [Fact]
    public void EngineFactoryFindsUnityOnlyWhileTheEngineRuns()
    {
        Recorder recorder = new Recorder();
        Logger.Instance.AddPlugin(recorder);
        Player.Start();
        // While the engine runs, the factory picks the Unity engine, whose logger plugin maps
        // WARNING, ERROR and DEBUG to Unity warning, error and log lines prefixed with ZendetoVR.
        Zendeto.Engine.Engine unity = new Zendeto.Engine.Factory().Engine;
        Assert.IsType<Zendeto.Engine.Unity.UnityEngine>(unity);
        unity.LoggerPlugin.Log(Logger.Type.WARNING, "w1");
        unity.LoggerPlugin.Log(Logger.Type.ERROR, "e1");
        unity.LoggerPlugin.Log(Logger.Type.DEBUG, "d1");
        Assert.True(UnityLog.Has("ZendetoVR : w1", LogType.Warning) && UnityLog.Has("ZendetoVR : e1", LogType.Error) && UnityLog.Has("ZendetoVR : d1"));

        Player.Stop();
        // Once the engine has stopped, the factory falls back to DummyEngine and logs a warning
        // through the shared logger.
        Zendeto.Engine.Engine dummy = new Zendeto.Engine.Factory().Engine;
        Assert.IsType<DummyEngine>(dummy);
        Assert.Contains((Logger.Type.WARNING, "No Game Engine detected"), recorder.logs);
        // The dummy writes warnings to standard error and info to standard output, so both streams
        // are captured and restored before the asserts, leaving the console as it was even if an
        // assert fails.
        StringWriter output = new StringWriter(), error = new StringWriter();
        TextWriter oldOutput = Console.Out, oldError = Console.Error;
        Console.SetOut(output);
        Console.SetError(error);
        dummy.LoggerPlugin.Log(Logger.Type.WARNING, "w2");
        dummy.LoggerPlugin.Log(Logger.Type.INFO, "i2");
        Console.SetOut(oldOutput);
        Console.SetError(oldError);
        Assert.Equal("ZendetoVR : w2", error.ToString().Trim());
        Assert.Equal("ZendetoVR : i2", output.ToString().Trim());
    }

    [Fact]
    public void DeviceFactoryTriesOculusThenGearVRThenCardboardThenTheDummy()
    {
        Recorder recorder = new Recorder();
        Logger.Instance.AddPlugin(recorder);
        DummyEngine engine = new DummyEngine();
        Hmd.plugged = new Hmd(HmdType.DK1, "S1");
        OVRDevice.plugged = true;
        // All three SDKs start plugged and are unplugged one at a time, so successive factory
        // calls show the order Oculus, GearVR, Cardboard, then the dummy.
        Cardboard.plugged = true;

        Assert.IsType<OculusHMD>(new Zendeto.Device.Factory(engine).Hmd);
        Hmd.plugged = null;
        Assert.IsType<GearVRHMD>(new Zendeto.Device.Factory(engine).Hmd);
        OVRDevice.plugged = false;
        Assert.IsType<CardboardHMD>(new Zendeto.Device.Factory(engine).Hmd);
        Cardboard.plugged = false;
        HMD dummy = new Zendeto.Device.Factory(engine).Hmd;
        Assert.IsType<DummyHMD>(dummy);
        // IsPresent is read twice, so the dummy must answer false on repeated reads.
        Assert.False(dummy.IsPresent || dummy.IsPresent);

        // Filtering on SDK picks the factory's detection messages out of everything this recorder
        // got; the closing no-SDK message is logged as a warning.
        Assert.Equal(new[] { "Oculus SDK detected", "GearVR SDK detected", "Cardboard SDK detected", "No VR HMD SDK detected, please import one in your project" },
            recorder.logs.Where(l => l.message.Contains("SDK")).Select(l => l.message));
        Assert.Equal(Logger.Type.WARNING, recorder.logs.Last().type);
    }

    [Fact]
    public void EachHeadsetCreatesItsIdModelAndLatency()
    {
        Hmd.plugged = new Hmd(HmdType.DK1, "S1");
        OVRDevice.plugged = true;
        // Plugged as in the factory test so that every headset below reports itself present.
        Cardboard.plugged = true;
        (HMD hmd, string id, string model)[] cases =
        {
            (new OculusHMD(), "S1", "Oculus DK1"),
            (new GearVRHMD(null), null, "GearVR"),
            (new CardboardHMD("phone-7"), "phone-7", "Google Cardboard"),
        };

        foreach ((HMD hmd, string id, string model) in cases)
        {
            Assert.True(hmd.IsPresent);
            hmd.CreateMetrics();
            var statics = MetricPool.Instance.GetListOfStaticMetrics();
            // CreateMetrics is expected to append device_id then deviceModel to the static list
            // and latency to the dynamic list, so the last entries are read; GearVR built with
            // null reports a null id.
            Assert.Equal(("device_id", id), (statics[statics.Count - 2].Key, statics[statics.Count - 2].Value));
            Assert.Equal(("deviceModel", model), (statics.Last().Key, statics.Last().Value));
            Assert.Equal(("latency", "0"), (MetricPool.Instance.GetListOfDynamicMetrics().Last().Key, MetricPool.Instance.GetListOfDynamicMetrics().Last().Value));
        }
        // Clears the static plug flags so they do not carry into other tests.
        Hmd.plugged = null;
        OVRDevice.plugged = Cardboard.plugged = false;
    }

    [Fact]
    public void LoggerQueuesUntilAPluginThenPassesEachMessageToEveryPluginAndHandsItOutOnce()
    {
        // Calls the non-public constructor by reflection to get a fresh Logger, without the
        // singleton's plugins or queued messages.
        Logger logger = (Logger)Activator.CreateInstance(typeof(Logger), true);
        logger.Log(Logger.Type.INFO, "first");
        // With no plugin yet, the message is held back and nothing is handed out for sending.
        Assert.Empty(logger.getLogToSend());

        Recorder a = new Recorder(), b = new Recorder();
        logger.AddPlugin(a);
        logger.AddPlugin(b);
        logger.Log(Logger.Type.ERROR, "second");

        var expected = new[] { (Logger.Type.INFO, "first"), (Logger.Type.ERROR, "second") };
        Assert.Equal(expected, a.logs);
        Assert.Equal(expected, b.logs);
        // Both messages are handed out once, in order; a second call returns nothing.
        Assert.Equal(new[] { "first", "second" }, logger.getLogToSend().Select(l => l.Message));
        Assert.Empty(logger.getLogToSend());
    }

    [Fact]
    public void NativePluginMessagesAreLoggedAsWarnings()
    {
        Recorder recorder = new Recorder();
        Logger.Instance.AddPlugin(recorder);
        new NativeWrapper().Ping();
        Assert.Contains(recorder.logs, l => l.type == Logger.Type.WARNING && l.message.StartsWith("ping "));
    }

    [Fact]
    public void MetricPoolKeepsImmutableAndMutableMetricsApart()
    {
        // A fresh pool is made by reflection so the singleton's metrics do not mix in.
        MetricPool pool = (MetricPool)Activator.CreateInstance(typeof(MetricPool), true);
        ImmutableMetric model = new ImmutableMetric("deviceModel", "GearVR");
        RealAverageMetric latency = new RealAverageMetric("latency");
        pool.AddMetric(model);
        pool.AddMetric(latency);
        Assert.Equal(new Metric[] { model }, pool.GetListOfStaticMetrics());
        Assert.Equal(new Metric[] { latency }, pool.GetListOfDynamicMetrics());
    }

    [Fact]
    public void RealAverageMetricReportsTheRoundedAverageOfRealSamplesOnly()
    {
        RealAverageMetric metric = new RealAverageMetric("frameRate");
        Assert.Equal("0", metric.Value);
        metric.Update(this, new IntegerValueContainer(100));
        metric.Update(this, new StringValueContainer("100"));
        // Integer and string samples are ignored, so the value stays at 0.
        Assert.Equal("0", metric.Value);
        foreach (float sample in new[] { 2.5f, 2.5f, 2.5f }) metric.Update(this, new RealValueContainer(sample));
        // Three real samples of 2.5 average 2.5, which is reported as 2.
        Assert.Equal("2", metric.Value);
    }

    [Fact]
    public void RandomStringHasTheLengthAskedFromLettersAndDigits()
    {
        string text = new Toolbox().RandomString(200);
        Assert.Equal(200, text.Length);
        Assert.All(text, c => Assert.Contains(c, "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789"));
        // Length 0 yields the empty string.
        Assert.Equal("", new Toolbox().RandomString(0));
        Toolbox toolbox = new Toolbox();
        // Two calls on the same Toolbox are expected to give different strings.
        Assert.NotEqual(toolbox.RandomString(20), toolbox.RandomString(20));
    }
}
