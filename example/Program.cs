// The start: a console program that does the engine's part. It starts the stand-in engine, plugs in
// the Oculus stand-in, starts analytics with the app ID and secret from its command line, builds each
// scene's objects when the engine loads it, clicks the start button and runs frames in real time
// until the first analytics ping has been logged.
using System;
using System.Threading;
using Hierarchy;
using Managers;
using UnityEngine;
using UnityEngine.UI;
using Zendeto;

static class Program
{
    static volatile bool pinged;
    static UIMenuStart menu;
    static Button startButton;
    static Text loadingLabel;
    static Slider loadingSlider;
    static Group school;
    static SinusRotator rotator;

    static int Main(string[] args)
    {
        string appID = args.Length > 0 ? args[0] : "", appSecret = args.Length > 1 ? args[1] : "";
        Application.logMessageReceived += (line, stackTrace, type) => pinged |= line.StartsWith("ZendetoVR : ping ");

        Player.Start();
        Ovr.Hmd.plugged = new Ovr.Hmd(Ovr.HmdType.DK2, "WMHD0000EXAMPLE");
        Controller.Instance.Start(appID, appSecret);
        if (string.IsNullOrEmpty(appID) || string.IsNullOrEmpty(appSecret))
        {
            return 0;
        }

        Player.BuildLevel = BuildLevel;
        BuildLevel("MenuStart");
        System.Diagnostics.Stopwatch clock = System.Diagnostics.Stopwatch.StartNew();
        float last = 0, lastPrint = 0;
        string shownLabel = null;
        for (int frame = 1; pinged == false && Player.HasQuit == false && clock.Elapsed.TotalSeconds < 60; frame++)
        {
            Thread.Sleep(15);
            float now = (float)clock.Elapsed.TotalSeconds;
            Player.Step(now - last);
            last = now;

            if (frame == 30)
            {
                Console.WriteLine("example: clicks the start button");
                menu.OnClick(startButton);
            }
            if (loadingLabel && loadingLabel.text != shownLabel)
            {
                shownLabel = loadingLabel.text;
                Console.WriteLine("example: the loading label reads \"" + shownLabel + "\"");
            }
            if (loadingSlider)
            {
                Console.WriteLine("example: loading slider at " + loadingSlider.value);
            }
            if (school && Time.time - lastPrint >= 1)
            {
                lastPrint = Time.time;
                ShowSchool();
            }
        }
        Console.WriteLine(pinged ? "example: the first ping was logged, exiting" : "example: no ping was logged");
        return pinged ? 0 : 1;
    }

    static void BuildLevel(string level)
    {
        Console.WriteLine("example: level " + level + " loaded");
        if (level == "MenuStart")
        {
            GameObject manager = new GameObject("Manager");
            Child<DebugManager>(manager);
            AudioManager audio = Child<AudioManager>(manager);
            foreach (string clip in new[] { "menuMusicClip", "menuClick", "menuChange", "menuBack", "menuSelect", "menuOther" })
            {
                Player.SetField(audio, clip, new AudioClip(clip));
            }
            Child<LanguageManager>(manager);
            Child<Managers.SceneManager>(manager);
            Player.SetField(Child<PreferenceManager>(manager), "debugEnabled", true);
            manager.AddComponent<Manager>();

            GameObject canvas = new GameObject("MenuStart");
            startButton = canvas.AddComponent<Button>();
            menu = canvas.AddComponent<UIMenuStart>();
            Player.SetField(menu, "buttonStart", startButton);
        }
        else if (level == "MenuLoading")
        {
            GameObject canvas = new GameObject("MenuLoading");
            loadingSlider = canvas.AddComponent<Slider>();
            loadingLabel = canvas.AddComponent<Text>();
            UIMenuLoading loading = canvas.AddComponent<UIMenuLoading>();
            Player.SetField(loading, "progress", loadingSlider);
            Player.SetField(loading, "labelLoading", loadingLabel);
        }
        else if (level == "FishSchooling")
        {
            GameObject target = new GameObject("Target");
            school = new GameObject("School").AddComponent<Group>();
            school.targetObject = target;
            school.rangeBox = new Vector3(40, 20, 40);
            for (int i = 0; i < 6; i++)
            {
                GameObject fish = new GameObject("Fish" + i);
                fish.transform.parent = school.transform;
                fish.transform.position = new Vector3(i * 4 - 10, i % 2, -30);
                fish.AddComponent<Fish>();
                GameObject body = new GameObject("Body");
                body.transform.parent = fish.transform;
                body.transform.localPosition = Vector3.zero;
                body.AddComponent<SphereCollider>().radius = i < 4 ? 1.2f : 2.6f;
            }
            GameObject rock = new GameObject("Rock");
            rock.tag = "Obstacle";
            rock.transform.position = new Vector3(0, 0, -12);
            rock.AddComponent<SphereCollider>().radius = 3;
            rotator = new GameObject("Rotator").AddComponent<SinusRotator>();
        }
        else if (level == "MenuEnd")
        {
            new GameObject("MenuEnd").AddComponent<UIMenuEnd>();
        }
    }

    static T Child<T>(GameObject parent) where T : Component, new()
    {
        GameObject child = new GameObject(typeof(T).Name);
        child.transform.parent = parent.transform;
        return child.AddComponent<T>();
    }

    static void ShowSchool()
    {
        Console.WriteLine("example: t=" + Time.time.ToString("F1") + "s target " + school.targetObject.transform.position + ", rotator yaw " + rotator.transform.localEulerAngles.y.ToString("F0"));
        foreach (Fish fish in school.gameObject.GetComponentsInChildren<Fish>())
        {
            Console.WriteLine("example:   " + fish.gameObject.name + (fish.leader ? " (leader)" : "") + " at " + fish.transform.position + " size " + fish.MemberSize + " " + fish.currentState);
        }
    }
}
