/*
 * Plays the example scene end to end: each test loads it anew, sends the same click and wait
 * commands a host would send, and checks the objects, components and captured console output. The
 * constructor deletes the saved consent file first, so every test except the ones that write that
 * file starts from the first-launch consent dialog.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test launches the main scene of example/ anew, with no consent.dat, and drives it as a player would.
/// </summary>
public class SceneTests
{
    /// <summary>
    /// The tests show that the consent code saves to and reads from this file: after consent is
    /// applied, a relaunch skips the dialog, and a garbage file here logs "Pull failed".
    /// </summary>
    static readonly string ConsentPath = Application.persistentDataPath + "/consent.dat";

    /// <summary>
    /// xUnit makes a new instance for every test, so this deletion runs before each one.
    /// </summary>
    public SceneTests() => File.Delete(ConsentPath);

    /// <summary>
    /// Debug.Log writes to the console, so swapping Console.Out collects everything logged; the
    /// finally block restores the console even when the action throws.
    /// </summary>
    static string Capture(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    /// <summary>
    /// The frame after Load runs every Start method, which some of the checks depend on.
    /// </summary>
    static string Launch() => Capture(() => { MainScene.Load(); Player.Frame(); });
    static string Run(params string[] commands) => Capture(() => Array.ForEach(commands, MainScene.Command));
    static GameObject Find(string name) => MainScene.Find(name);
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    /// <summary>
    /// Lists every audio source on the SoundController; the empty result after a clip ends shows
    /// that finished sources are removed, not just stopped.
    /// </summary>
    static string[] Playing() => SoundController.Instance.GetComponents<AudioSource>().Select(s => s.clip.name).ToArray();

    [Fact]
    public void SoundButtonsShowTheirNameAndPlayUntilTheClipEnds()
    {
        Launch();
        Assert.Equal("Momo laugh", Get<TextMeshProUGUI>("Sound1Label").text);
        Assert.Equal("Door creak", Get<TextMeshProUGUI>("Sound3Label").text);
        // "wait 0.1" runs 5 frames; Sound1 lasts 2 s and Sound2 lasts 3 s, so after "wait 2" (2.1
        // s in all) only Sound2 is left, and after "wait 1" more none is.
        Run("click Sound1", "click Sound2", "wait 0.1");
        Assert.Equal(new[] { "01 - Momo laugh", "02 - Scary whisper" }, Playing());
        Assert.All(SoundController.Instance.GetComponents<AudioSource>(), s => Assert.True(s.isPlaying));
        Run("wait 2");
        Assert.Equal(new[] { "02 - Scary whisper" }, Playing());
        Run("wait 1");
        Assert.Empty(Playing());
    }

    [Fact]
    public void WithoutSimultaneousSoundsASecondSoundStopsTheFirst()
    {
        Launch();
        SettingController.Instance.enabledSimultaneousSounds = false;
        Run("click Sound1", "click Sound2", "wait 0.1");
        Assert.Equal(new[] { "02 - Scary whisper" }, Playing());
        // With simultaneous sounds off, the mute button stays hidden even while the second sound
        // plays.
        Assert.False(Find("MuteButton").activeSelf);
    }

    [Fact]
    public void RandomButtonPlaysEverySoundButton()
    {
        Launch();
        // No wait is sent, so player time never advances and all 40 sounds are still playing at
        // the end. If each tap picks among the three sounds evenly, a given sound is missed with
        // odds of (2/3)^40, about one in ten million.
        for (int i = 0; i < 40; i++) Run("click RandomButton");
        Assert.Equal(new[] { "01 - Momo laugh", "02 - Scary whisper", "113 - Door creak" }, Playing().Distinct().OrderBy(n => n));
    }

    [Fact]
    public void MuteButtonShowsWhileSoundsPlayAndStopsThem()
    {
        Launch();
        Assert.False(Find("MuteButton").activeSelf);
        Run("click Sound1", "wait 0.1");
        Assert.True(Find("MuteButton").activeSelf);
        Run("click MuteButton", "wait 0.1");
        Assert.Empty(Playing());
        Assert.False(Find("MuteButton").activeSelf);
    }

    [Fact]
    public void InterstitialsArePacedByListeningTime()
    {
        Launch();
        // Applying consent comes first; the consent test shows that this initialises AdMob, which
        // requests the first interstitial.
        Run("click ApplyButton");
        // Counts how many times "interstitial shown" appears in the output of the given commands.
        int Ads(params string[] commands) => Run(commands).Split("interstitial shown").Length - 1;
        Assert.Equal(0, Ads("click Sound2"));
        Assert.Equal(1, Ads("click Sound2"));
        Assert.Equal(1.3f, SoundController.Instance.factor);
        // The next one waits for 13 s x 1.3 of listening.
        Assert.Equal(0, Ads(Enumerable.Repeat(new[] { "wait 3", "click Sound2" }, 5).SelectMany(c => c).ToArray()));
        Assert.Equal(1, Ads("wait 3", "click Sound2"));
        Assert.Equal(1.69f, SoundController.Instance.factor, 4);
        Assert.Equal(0, SoundController.Instance.readingTime);
    }

    [Fact]
    public void MomoTrapButtonPlaysAndStops()
    {
        Launch();
        (string, bool) Trap() => (Get<Image>("MomoTrapButton").sprite.name, Get<AudioSource>("MomoTrapButton").isPlaying);
        Run("click MomoTrapButton");
        Assert.Equal(("stop", true), Trap());
        Run("click MomoTrapButton");
        Assert.Equal(("play", false), Trap());
        // A 4.1 s wait passes the clip's 4 s length, so the sound ends and the sprite returns to
        // "play" with no tap.
        Run("click MomoTrapButton", "wait 4.1");
        Assert.Equal(("play", false), Trap());
        Run("click MomoTrapButton");
        Assert.Equal(("stop", true), Trap());
    }

    [Fact]
    public void SwitchSlidesToItsMirrorAndIgnoresTapsDuringTheSlide()
    {
        Launch();
        var toggle = Get<CustomToggle>("AdsToggle");
        var circle = Find("AdsToggleCircle").transform;
        int on = 0, off = 0;
        toggle.OnToggleEnabled += () => on++;
        toggle.OnToggleDisabled += () => off++;
        // The second tap comes 0.2 s into a slide and is ignored, so after 0.5 s in all the switch
        // is on and has raised one enable event and no disable event.
        Run("click AdsToggle", "wait 0.2", "click AdsToggle", "wait 0.3");
        Assert.Equal((20f, true, 1, 0), (circle.localPosition.x, toggle.isEnabled, on, off));
        Assert.Equal(toggle.toggleBackgroundEnabled, Get<Image>("AdsToggle").color);
        Run("click AdsToggle", "wait 0.5");
        Assert.Equal((-20f, false, 1, 1), (circle.localPosition.x, toggle.isEnabled, on, off));
        Assert.Equal(toggle.toggleBorderDisabled, Get<Image>("AdsToggleBorder").color);
        // SetDefault moves the switch to on without raising an enable event, so the counters stay
        // at 1 and 1.
        toggle.SetDefault(true);
        Run("wait 0.1");
        Assert.Equal((20f, true, 1, 1), (circle.localPosition.x, toggle.isEnabled, on, off));
    }

    [Fact]
    public void ShareHandsASavedScreenshotToTheShareSheet()
    {
        Launch();
        string path = Application.persistentDataPath + "/screenshot.png";
        File.Delete(path);
        // The screenshot file is written under the persistent data path, and its path is what the
        // share sheet logs.
        Assert.Contains("share sheet gets " + path, Run("click ShareButton", "wait 0.1"));
        Assert.True(File.Exists(path));
    }

    [Fact]
    public void StoreLinkOpensOnlyAnHttpAddress()
    {
        Launch();
        Assert.Contains("OpenURL: " + SettingController.Instance.android_url, Run("click StoreButton"));
        SettingController.Instance.android_url = "";
        Assert.Contains("url empty", Run("click StoreButton"));
        // Each Launch resets the platform to Android, so this switch to iPhone does not leak into
        // later tests.
        Application.platform = RuntimePlatform.IPhonePlayer;
        SettingController.Instance.ios_url = "https://example.com/ios-store";
        Assert.Contains("OpenURL: https://example.com/ios-store", Run("click StoreButton"));
    }

    [Fact]
    public void CategoryLinksOpenOnlyAnHttpAddress()
    {
        Launch();
        Assert.Contains("OpenURL: https://example.com/music", Run("click MusicCategoryButton"));
        Assert.Contains("url empty", Run("click ReviewCategoryButton"));
        Get<OpenUrl>("ReviewCategoryButton").SetUrls("https://example.com/reviews", "");
        Assert.Contains("OpenURL: https://example.com/reviews", Run("click ReviewCategoryButton"));
        Application.platform = RuntimePlatform.IPhonePlayer;
        Get<OpenUrl>("ReviewCategoryButton").SetUrls("https://example.com/reviews", "https://example.com/reviews-ios");
        Assert.Contains("OpenURL: https://example.com/reviews-ios", Run("click ReviewCategoryButton"));
    }

    [Fact]
    public void SocialPanelPaintsTheTabsAndHidesTheScrollViewAndRandomButton()
    {
        Launch();
        Run("click SocialButton", "wait 0.1");
        // A fixed blue given in 0–255 steps and compared exactly with the tabs' normal colour.
        var blue = new Color(26f / 255f, 120 / 255f, 182f / 255f, 1);
        Assert.All(new[] { "SoundsTab", "FavouritesTab" }, tab => Assert.Equal(blue, Get<Button>(tab).colors.normalColor));
        Assert.Equal((false, true, false), (Find("ScrollView").activeSelf, Find("SocialPanel").activeSelf, Find("RandomButton").activeSelf));
        Run("click SocialCloseButton", "wait 0.1");
        Assert.Equal((true, false, true), (Find("ScrollView").activeSelf, Find("SocialPanel").activeSelf, Find("RandomButton").activeSelf));
    }

    [Fact]
    public void ScrollbarTakesTheThemeColours()
    {
        Launch();
        var colors = Get<Scrollbar>("Scrollbar").colors;
        var settings = SettingController.Instance;
        Assert.Equal((settings.mainColor, settings.mainColor, settings.secondColor), (colors.normalColor, colors.highlightedColor, colors.pressedColor));
    }

    [Fact]
    public void CountdownShowsEachSecondThenTheCloseButton()
    {
        Launch();
        var text = Get<Text>("WatchText");
        // Half a second in, the countdown shows 3; it drops by one each second and shows the close
        // button only once it ends.
        Run("click WatchButton", "wait 0.5");
        Assert.Equal("3", text.text);
        Run("wait 1");
        Assert.Equal("2", text.text);
        Run("wait 1");
        Assert.Equal(("1", false), (text.text, Find("WatchCloseButton").activeSelf));
        Run("wait 1");
        Assert.Equal((true, false), (Find("WatchCloseButton").activeSelf, Find("WatchPanel").activeSelf));
    }

    [Fact]
    public void CountdownOfZeroShowsTheCloseButtonAtOnce()
    {
        Launch();
        // No frame runs here, so a zero countdown must show the close button within the call
        // itself.
        Get<ForceUserToWatch>("WatchPanel").StartTheCountdown(0);
        Assert.True(Find("WatchCloseButton").activeSelf);
    }

    [Fact]
    public void ConsentIsAskedOnceThenSavedAndApplied()
    {
        Launch();
        Assert.True(Find("ConsentDialog").activeSelf);
        // The notifications switch is turned on and then off again, so the saved consent grants
        // relevant ads and revokes notifications; "Push succeeded" is logged when the consent is
        // saved.
        string applied = Run("click AdsToggle", "wait 0.5", "click NotificationsToggle", "wait 0.5", "click NotificationsToggle", "wait 0.5", "click ApplyButton");
        Assert.False(Find("ConsentDialog").activeSelf);
        Assert.True(AdmobManager.Instance.init);
        Assert.Contains("banner requested, consent True", applied);
        Assert.Contains("notifications consent revoked", applied);
        Assert.DoesNotContain("OneSignal", applied);
        Assert.Contains("Push succeeded", applied);

        // A second launch reads the saved file, so AdMob starts with consent and the dialog stays
        // hidden.
        Assert.Contains("banner requested, consent True", Launch());
        Assert.False(Find("ConsentDialog").activeSelf);
        Run("click PrivacyButton", "wait 0.1");
        Assert.Equal((true, false), (Get<CustomToggle>("AdsToggle").isEnabled, Get<CustomToggle>("NotificationsToggle").isEnabled));
        // Taps on two different switches in the same instant are both taken; only a second tap on
        // the same switch during its slide is ignored.
        string changed = Run("click AdsToggle", "click NotificationsToggle", "wait 0.5", "click ApplyButton");
        Assert.Contains("banner requested, consent False", changed);
        Assert.Contains("interstitial requested, consent False", changed);
        Assert.Contains("OneSignal: user consent True", changed);
    }

    [Fact]
    public void UnreadableConsentFileShowsTheDialog()
    {
        // A file that cannot be read back counts as no consent, so the dialog is shown again.
        File.WriteAllText(ConsentPath, "not consent");
        Assert.Contains("Pull failed", Launch());
        Assert.True(Find("ConsentDialog").activeSelf);
    }
}
