/*
 * Tests the game's managers on the Player host. Most tests rebuild the Manager object through
 * Scene.Managers with a fresh preferences file, run a frame with Player.Step, then read the file,
 * the static Manager accessors, the shared Unity log and the levels the host is asked to build.
 * The cases cover how Manager finds its child managers, saving, repairing and upgrading
 * preferences, language switching, music and effects with fades, coloured debug lines, scene
 * loading, and the start and loading menus.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Managers;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ManagersTests
{
    /// <summary>Starts the managers with the preferences file holding these lines and returns what it holds after the first frame.</summary>
    private static string[] StartWith(string prefs)
    {
        Scene.Managers(prefs: prefs);
        // One 0.02 s frame lets the managers start and write the file; the lines are sorted
        // because the tests compare key=value lines, not their order in the file.
        Player.Step(0.02f);
        return File.ReadAllLines(PlayerPrefs.FilePath).OrderBy(l => l).ToArray();
    }

    private static AudioSource FxSource()
    {
        // The tests read effect one-shots from the second AudioSource under the audio manager.
        return Manager.Audio.gameObject.GetComponentsInChildren<AudioSource>()[1];
    }

    [Fact]
    public void ManagerServesItsChildManagersAndReportsAMissingOne()
    {
        GameObject manager = Scene.Managers();
        Assert.Same(manager.GetComponentInChildren<DebugManager>(), Manager.Debug);
        Assert.Same(manager.GetComponentInChildren<PreferenceManager>(), Manager.Preference);
        Assert.Same(manager.GetComponentInChildren<Managers.SceneManager>(), Manager.Scene);
        Assert.Same(manager.GetComponentInChildren<AudioManager>(), Manager.Audio);
        Assert.Same(manager.GetComponentInChildren<LanguageManager>(), Manager.Language);
        Assert.False(UnityLog.Has("<color=red><b>ERROR:</b></color> Couldn't find one of the Managers..."));

        // Rebuilding without the scene manager leaves Manager.Scene null and logs the red error
        // line.
        Scene.Managers(withSceneManager: false);
        Assert.Null(Manager.Scene);
        Assert.True(UnityLog.Has("<color=red><b>ERROR:</b></color> Couldn't find one of the Managers..."));
    }

    [Fact]
    public void PreferencesAreSavedAtFirstThenLoadedRepairedOrUpgraded()
    {
        // An empty file gets the defaults: English as 0, music 0.5, effects 0.6 and version 1.
        Assert.Equal(new[] { "Language=0", "MenuFx=0.6", "MenuMusic=0.5", "Version=1" }, StartWith(null));
        Assert.Equal((Globals.Vernacular.English, 0.5f, 0.6f), (Manager.Language.CurrentLanguage, Manager.Audio.MenuMusicVolume, Manager.Audio.MenuFxVolume));
        Assert.True(UnityLog.Has("<color=green><b>DEBUG:</b></color> Saving default preferences"));

        StartWith("Version=1\nLanguage=1\nMenuMusic=0.3\nMenuFx=0.2");
        Assert.Equal((Globals.Vernacular.BahasaMalaysia, 0.3f, 0.2f), (Manager.Language.CurrentLanguage, Manager.Audio.MenuMusicVolume, Manager.Audio.MenuFxVolume));

        // A missing MenuFx line is repaired to the 0.6 default, while the stored language and
        // music values are kept.
        Assert.Equal(new[] { "Language=1", "MenuFx=0.6", "MenuMusic=0.3", "Version=1" }, StartWith("Version=1\nLanguage=1\nMenuMusic=0.3"));

        // The upgrade keeps the stored values under the new version number.
        Assert.Equal(new[] { "Language=1", "MenuFx=0.2", "MenuMusic=0.3", "Version=1" }, StartWith("Version=7\nLanguage=1\nMenuMusic=0.3\nMenuFx=0.2"));
        Assert.Equal(Globals.Vernacular.BahasaMalaysia, Manager.Language.CurrentLanguage);
        // The debug line gives the current version first and the stored one second.
        Assert.True(UnityLog.Has("<color=green><b>DEBUG:</b></color> Preferences mismatch 1:7 Upgrading..."));
    }

    [Fact]
    public void SavePlayerPrefsStoresTheCurrentValuesAndVersionNamesTheRelease()
    {
        StartWith(null);
        Manager.Language.Change(Globals.Vernacular.BahasaMalaysia);
        Manager.Audio.SetMusicVolume(0.9f);
        Manager.Audio.SetMenuFxVolume(0.1f);
        Manager.Preference.SavePlayerPrefs();
        Assert.Equal(new[] { "Language=1", "MenuFx=0.1", "MenuMusic=0.9", "Version=1" }, File.ReadAllLines(PlayerPrefs.FilePath).OrderBy(l => l));

        // Version() puts the release label before v0.5; the published build uses the game's title.
        var versions = new Dictionary<Globals.ReleaseSetting, string>
        {
            { Globals.ReleaseSetting.Debug, "DEBUG - v0.5" },
            { Globals.ReleaseSetting.Beta, "BETA - v0.5" },
            { Globals.ReleaseSetting.Published, "Pirates Island VR - v0.5" },
        };
        foreach (var version in versions)
        {
            Manager.Preference.Release = version.Key;
            Assert.Equal(version.Value, Manager.Preference.Version());
        }
    }

    [Fact]
    public void LanguageLoadsTheWordsOfTheLanguageAndAnnouncesIt()
    {
        StartWith(null);
        int changes = 0;
        LanguageManager.LanguageEvent counter = () => changes++;
        // The counter is removed again below because OnLanguageChanged is static and would
        // otherwise outlive the test.
        LanguageManager.OnLanguageChanged += counter;
        Manager.Language.Change(Globals.Vernacular.BahasaMalaysia);
        Assert.Equal("Memuatkan...", Manager.Language.GetString("labelLoading"));
        // SetPrevious also switches the words and raises the event, which makes two changes in
        // all.
        Manager.Language.SetPrevious(Globals.Vernacular.English);
        Assert.Equal("Loading...", Manager.Language.GetString("labelLoading"));
        Assert.Equal("-key-not-found-", Manager.Language.GetString("labelUnknown"));
        LanguageManager.OnLanguageChanged -= counter;
        Assert.Equal(2, changes);
    }

    [Fact]
    public void AudioPlaysMusicOnceEffectsWithClipsAndFades()
    {
        StartWith(null);
        AudioManager audio = Manager.Audio;
        audio.SetMusicVolume(0.4f);
        audio.PlayMenuMusic();
        Player.SetField(audio, "menuMusicClip", new AudioClip("other"));
        // While music plays, another PlayMenuMusic, even with a new clip or a fade time, leaves it
        // alone; the first clip keeps looping until StopMenuMusic.
        audio.PlayMenuMusic();
        audio.PlayMenuMusic(1f);
        Assert.True(audio.MusicSource.isPlaying && audio.MusicSource.loop);
        Assert.Equal("menuMusicClip", audio.MusicSource.clip.name);
        audio.StopMenuMusic();
        audio.PlayMenuMusic(1f);
        Assert.Equal("other", audio.MusicSource.clip.name);

        // With menuBack null, PlayMenuBack plays nothing, while the other four effects play their
        // clips in call order.
        Player.SetField(audio, "menuBack", null);
        audio.PlayMenuClick();
        audio.PlayMenuChange();
        audio.PlayMenuBack();
        audio.PlayMenuSelect();
        audio.PlayMenuOther();
        Assert.Equal(new[] { "menuClick", "menuChange", "menuSelect", "menuOther" }, FxSource().playedOneShots.Select(c => c.name));

        audio.FadeMenuMusic();
        Player.Step(0.02f);
        // From 0.4, one 0.02 s frame lowers the volume by 0.01; after a second the music has
        // stopped and the stored volume is back at 0.4.
        Assert.Equal(0.39f, audio.MenuMusicVolume, 3);
        Scene.Run(1);
        Assert.False(audio.MusicSource.isPlaying);
        Assert.Equal(0.4f, audio.MenuMusicVolume);

        audio.FadeToMusicVolume(0.8f);
        Player.Step(0.02f);
        // Fading from 0.4 toward 0.8, one 0.02 s frame reaches 0.425, a step of 0.025; a second
        // later the volume is exactly 0.8.
        Assert.Equal(0.425f, audio.MenuMusicVolume, 3);
        Scene.Run(1);
        Assert.Equal(0.8f, audio.MenuMusicVolume);
    }

    [Fact]
    public void DebugDisplaysOneColouredLinePerTypeOnlyWhenEnabled()
    {
        StartWith(null);
        var colours = new Dictionary<Globals.MessageType, string>
        {
            { Globals.MessageType.Debug, "green" }, { Globals.MessageType.Success, "cyan" }, { Globals.MessageType.Message, "teal" },
            { Globals.MessageType.Warning, "orange" }, { Globals.MessageType.Error, "red" },
        };
        foreach (var colour in colours)
        {
            Manager.Debug.Display("shown " + colour.Key, colour.Key);
            // Each type has its own colour and its name in capitals; Warning, for example, gives
            // <color=orange><b>WARNING:</b></color>.
            Assert.True(UnityLog.Has("<color=" + colour.Value + "><b>" + colour.Key.ToString().ToUpper() + ":</b></color> shown " + colour.Key));
        }
        // A format string with arguments and no type is shown as a green Debug line.
        Manager.Debug.Display("{0} of {1}", 3, 4);
        Assert.True(UnityLog.Has("<color=green><b>DEBUG:</b></color> 3 of 4"));

        Player.SetField(Manager.Preference, "debugEnabled", false);
        int lines = UnityLog.lines.Count;
        Manager.Debug.Display("hidden", Globals.MessageType.Error);
        Manager.Debug.Display("hidden");
        Manager.Debug.Display("hidden {0}", 1);
        // With debugEnabled false, none of the three overloads logs anything, so the log's count
        // is unchanged.
        Assert.Equal(lines, UnityLog.lines.Count);
    }

    [Fact]
    public void ScenesLoadByNameAsynchronouslyAdditivelyAndAgain()
    {
        StartWith(null);
        List<string> built = new List<string>();
        // The host's level builder is replaced with one that records each level name it is asked
        // to build.
        Player.BuildLevel = built.Add;
        Managers.SceneManager scenes = Manager.Scene;

        scenes.SetScene(Globals.SceneNames.MenuEnd);
        Player.Step(0.02f);
        Assert.Equal("MenuEnd", Application.loadedLevelName);
        // The load happens at the next frame; Manager.Scene still existing shows the managers
        // outlive the level change.
        Assert.True(Manager.Scene);

        scenes.SetSceneAsync(Globals.SceneNames.FishSchooling);
        Player.Step(0.02f);
        Assert.Equal("MenuLoading", Application.loadedLevelName);
        scenes.LoadNextScene();
        Player.Step(0.02f);
        // SetSceneAsync first shows MenuLoading; LoadNextScene then starts the load, whose
        // progress is 0.25 after one frame and 1 within 0.1 s, when FishSchooling is loaded.
        Assert.Equal(0.25f, scenes.LoadingProgress);
        Scene.Run(0.1f);
        Assert.Equal(("FishSchooling", 1f), (Application.loadedLevelName, scenes.LoadingProgress));

        scenes.LoadNextScene();
        scenes.AddScene(Globals.SceneNames.MenuStart);
        Scene.Run(0.1f);
        // The second LoadNextScene builds nothing, and AddScene builds MenuStart without changing
        // the loaded level's name.
        Assert.Equal("FishSchooling", Application.loadedLevelName);
        scenes.RestartScene();
        Scene.Run(0.1f);
        // RestartScene builds FishSchooling again, which gives the fifth entry.
        Assert.Equal(new[] { "MenuEnd", "MenuLoading", "FishSchooling", "MenuStart", "FishSchooling" }, built);
    }

    [Fact]
    public void MenusQuitOnReturnOrEscapeAndStartLoadsTheSchoolThroughTheLoadingMenu()
    {
        foreach (KeyCode key in new[] { KeyCode.Return, KeyCode.Escape })
        {
            StartWith(null);
            // The builder gives MenuEnd its menu, so each key is followed from the start menu
            // through the end menu to the quit flag.
            Player.BuildLevel = level => new GameObject(level).AddComponent<UIMenuEnd>();
            new GameObject("MenuStart").AddComponent<UIMenuStart>();
            Player.Step(0.02f);
            Player.Press(key);
            Scene.Run(0.1f);
            Assert.Equal("MenuEnd", Application.loadedLevelName);
            Assert.True(Player.HasQuit);
        }

        StartWith(null);
        // Set to 0 first, so the assertion shows the start menu sets NeverSleep.
        Screen.sleepTimeout = 0;
        GameObject canvas = new GameObject("MenuStart");
        Button start = canvas.AddComponent<Button>(), other = canvas.AddComponent<Button>();
        UIMenuStart menu = canvas.AddComponent<UIMenuStart>();
        Player.SetField(menu, "buttonStart", start);
        Slider slider = null;
        Text label = null;
        Player.BuildLevel = level =>
        {
            // Only the loading level gets content: a slider and a label, placed into
            // UIMenuLoading's progress and labelLoading fields.
            if (level != "MenuLoading") return;
            GameObject loading = new GameObject(level);
            slider = loading.AddComponent<Slider>();
            label = loading.AddComponent<Text>();
            Player.SetField(loading.AddComponent<UIMenuLoading>(), "progress", slider);
            Player.SetField(loading.GetComponent<UIMenuLoading>(), "labelLoading", label);
        };
        Player.Step(0.02f);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);

        menu.OnClick(other);
        Player.Step(0.02f);
        // A click from a button other than buttonStart plays nothing; the start button plays
        // menuChange once.
        Assert.Empty(FxSource().playedOneShots);
        menu.OnClick(start);
        Assert.Equal("menuChange", FxSource().playedOneShots.Single().name);
        Scene.Run(0.04f, 0.02f);
        // Two 0.02 s frames bring up the loading menu, showing the English Loading... text.
        Assert.Equal(("MenuLoading", "Loading..."), (Application.loadedLevelName, label.text));
        Player.Step(0.02f);
        // One more frame puts the slider at 0.25, and FishSchooling is loaded within 0.1 s.
        Assert.Equal(0.25f, slider.value);
        Scene.Run(0.1f);
        Assert.Equal("FishSchooling", Application.loadedLevelName);
    }
}
