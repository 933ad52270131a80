/*
 * Builds the example scene in code, object by object, and interprets the text commands that a host
 * or a test sends to it. Load resets the player and then creates each object through Add, Button,
 * Sound and Toggle. These helpers register the object in a shared list and wire its fields and tap
 * listeners, and the order of the types given to them is the order in which components are
 * attached and woken. Command splits a line into a verb and an argument and hands taps and waiting
 * to the player loop. Show prints the visible state of every active object in creation order. Load
 * must run before Command, since Find searches only the list that Load fills.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main scene as the editor holds it (objects, components, inspector fields and wired taps),
/// built in code, and the commands that drive it: click NAME, wait SECONDS, show.
/// </summary>
public static class MainScene
{
    /// <summary>
    /// Holds only the objects made through Add, in creation order, which is also the order Show
    /// prints them in; Load empties it before each rebuild.
    /// </summary>
    static readonly List<GameObject> objects = new List<GameObject>();

    /// <summary>
    /// Gives the first object with that exact name, or null when none matches, which Command turns
    /// into an error message.
    /// </summary>
    public static GameObject Find(string name) => objects.FirstOrDefault(o => o.name == name);

    public static void Load()
    {
        // Reset marks every object of the previous launch destroyed, so a destroyed singleton left
        // in a static Instance compares equal to null and the new component's Awake takes its
        // place; this lets tests call Load again and again.
        Player.Reset();
        objects.Clear();
        var settings = Add("Settings", null, typeof(SettingController)).GetComponent<SettingController>();
        settings.appname = settings.serverAddress = settings.ios_url = "";
        settings.android_url = "https://play.google.com/store/apps/details?id=com.example.soundboard";
        settings.mainColor = new Color(0.1f, 0.47f, 0.71f);
        settings.secondColor = new Color(0.9f, 0.3f, 0.2f);
        settings.enabledSimultaneousSounds = true;
        Add("AdmobManager", null, typeof(AdmobManager));
        Add("AdsManager", null, typeof(SolterenAdsManager));
        var canvas = Add("Canvas", null, typeof(RectTransform));
        var sounds = Add("SoundController", null, typeof(SoundController)).GetComponent<SoundController>();
        // The mute button sits under the canvas, so hiding the SoundController object would not
        // hide it; its only wired tap stops the current sounds.
        sounds.muteButton = Button("MuteButton", canvas).OnTap(sounds.StopCurrentSounds);

        var consent = Add("ConsentManager", null, typeof(ConsentManager)).GetComponent<ConsentManager>();
        consent.consentDialog = Add("ConsentDialog", canvas);
        // Starts hidden; the tests expect it to be shown after the first frame when no saved
        // consent file exists.
        consent.consentDialog.SetActive(false);
        consent.relevantAdsToggle = Toggle("AdsToggle", consent.consentDialog);
        consent.notificationsToggle = Toggle("NotificationsToggle", consent.consentDialog);
        Button("ApplyButton", consent.consentDialog).OnTap(consent.ApplyConsent);
        Button("PrivacyButton", canvas).OnTap(consent.ShowConsentDialog);

        var scrollView = Add("ScrollView", canvas);
        // Tag lookups in the player return only objects active in the hierarchy, so this scroll
        // view is found by tag only while it is shown.
        scrollView.tag = "ScrollView";
        Sound("Sound1", scrollView, "01 - Momo laugh", 2);
        Sound("Sound2", scrollView, "02 - Scary whisper", 3);
        Sound("Sound3", scrollView, "113 - Door creak", 1.5f);
        // The scrollbar gets its colours from the theme; the tests expect normal and highlighted
        // to equal mainColor and pressed to equal secondColor.
        Add("Scrollbar", scrollView, typeof(Scrollbar), typeof(InitscrollbarColors));

        // Components are attached and woken in the order given, here RectTransform, Button, Image,
        // AudioSource and then MomoTrapButton, so the audio source already exists when
        // MomoTrapButton's Awake runs.
        var momo = Button("MomoTrapButton", canvas, typeof(AudioSource), typeof(MomoTrapButton));
        var trap = momo.GetComponent<MomoTrapButton>();
        momo.OnTap(trap.ClickTrapButton);
        // The chained assignment makes the button's first image the same sprite as spritePlay, so
        // the button shows "play" before the first tap.
        trap.spritePlay = momo.GetComponent<Image>().sprite = new Sprite { name = "play" };
        trap.spriteStop = new Sprite { name = "stop" };
        // The clip lasts 4 seconds of player time; a test waits 4.1 seconds and then expects it to
        // have stopped.
        momo.GetComponent<AudioSource>().clip = new AudioClip { name = "Momo trap", length = 4 };

        var share = Button("ShareButton", canvas, typeof(NativeShareScript));
        share.OnTap(share.GetComponent<NativeShareScript>().Share);
        Button("StoreButton", canvas, typeof(GoToShop));
        // The tests show that the first URL is used on Android and the second on iPhone, and that
        // an empty URL logs "url empty" instead of opening anything.
        Button("MusicCategoryButton", canvas, typeof(OpenUrl)).GetComponent<OpenUrl>().SetUrls("https://example.com/music", "");
        Button("ReviewCategoryButton", canvas, typeof(OpenUrl)).GetComponent<OpenUrl>().SetUrls("", "");

        var random = Button("RandomButton", canvas, typeof(PlayRandomSound));
        var panel = Add("SocialPanel", canvas);
        panel.SetActive(false);
        // Closing the panel shows the scroll view again, so its sounds can be found by tag again.
        Button("SocialCloseButton", panel).OnTap(() => { panel.SetActive(false); scrollView.SetActive(true); });
        var social = Button("SocialButton", canvas, typeof(SocialButton)).GetComponent<SocialButton>();
        social.socialPanel = panel;
        social.randomButton = random;
        // Both tabs carry the tabButton tag that the social button's colouring finds; it finds
        // them only while they are active.
        Button("SoundsTab", canvas).tag = "tabButton";
        Button("FavouritesTab", canvas).tag = "tabButton";

        var watch = Add("WatchPanel", canvas, typeof(ForceUserToWatch)).GetComponent<ForceUserToWatch>();
        // The panel starts hidden; while it stays inactive the player skips its Update and drops
        // its coroutines.
        watch.gameObject.SetActive(false);
        watch.remainingTimeString = Add("WatchText", watch.gameObject, typeof(Text)).GetComponent<Text>();
        // The close button is a child of the canvas, not of the panel, so it can stay visible
        // after the panel is hidden again.
        watch.closeButton = Button("WatchCloseButton", canvas);
        watch.closeButton.SetActive(false);
        // The panel is activated before the countdown starts, because the player stops a coroutine
        // whose object is inactive when it next resumes.
        Button("WatchButton", canvas).OnTap(() => { watch.gameObject.SetActive(true); watch.StartTheCountdown(3); });
    }

    public static void Command(string line)
    {
        // Splits only at the first space, so an object name may contain spaces: "click Sound1"
        // gives ["click", "Sound1"], and a bare "click" gives one word, whose missing argument
        // then raises IndexOutOfRangeException.
        var words = line.Trim().Split(' ', 2);
        try
        {
            switch (words[0])
            {
                // Throws ArgumentException for an unknown name; Tap itself does nothing when the
                // object is inactive in the hierarchy.
                case "click": Player.Tap(Find(words[1]) ?? throw new ArgumentException("no object " + words[1])); break;
                // Parses with the invariant culture, so "0.1" means a tenth on every machine; Run
                // rounds seconds divided by the 0.02 step, so "wait 0.1" runs 5 frames and "wait
                // 2" runs 100.
                case "wait": Player.Run(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
                case "show": Show(); break;
                default: Console.WriteLine("commands: click NAME, wait SECONDS, show"); break;
            }
        }
        catch (Exception e) when (e is ArgumentException || e is FormatException || e is IndexOutOfRangeException)
        {
            // Only lookup and parsing errors reach here, because the player already catches and
            // logs exceptions thrown by tap listeners; any other exception leaves Command.
            Console.WriteLine(e.Message);
        }
    }

    // Prints what each active object shows that differs from a plain white button.
    static void Show()
    {
        // Skips objects that are hidden themselves or under a hidden parent, so a closed dialog
        // prints none of its children.
        foreach (var o in objects.Where(o => o.activeInHierarchy))
        {
            // A TextMeshProUGUI text takes precedence over a Text, and the field is left out when
            // neither component exists.
            string text = o.GetComponent<TextMeshProUGUI>()?.text ?? o.GetComponent<Text>()?.text;
            var image = o.GetComponent<Image>();
            var colors = o.GetComponent<Selectable>()?.colors;
            // Lists every audio source that is still playing, since one object may hold several
            // audio sources.
            var playing = o.GetComponents<AudioSource>().Where(a => a.isPlaying).Select(a => a.clip.name).ToList();
            Console.WriteLine(o.name
                + (text != null ? $" text \"{text}\"" : "")
                + (o.transform.localPosition.x != 0 ? " x " + o.transform.localPosition.x : "")
                + (image?.sprite != null ? " sprite " + image.sprite.name : "")
                + (image != null && !image.color.Equals(new Color(1, 1, 1)) ? " color " + image.color : "")
                + (colors is ColorBlock c && !c.Equals(default(ColorBlock)) ? $" normal {c.normalColor} highlighted {c.highlightedColor} pressed {c.pressedColor}" : "")
                + (playing.Count > 0 ? " playing " + string.Join(", ", playing) : ""));
        }
    }

    // An object under a parent is a UI object, with a RectTransform.
    static GameObject Add(string name, GameObject parent, params Type[] components)
    {
        // An object with no parent gets exactly the listed types plus the Transform that the
        // GameObject constructor adds; a child object gets a RectTransform in front of them.
        var o = new GameObject(name, parent == null ? components : components.Prepend(typeof(RectTransform)).ToArray());
        o.transform.SetParent(parent?.transform);
        objects.Add(o);
        return o;
    }

    /// <summary>
    /// The two Prepend calls put Button first and Image second, ahead of any extra types, so the
    /// extra components wake after both already exist.
    /// </summary>
    static GameObject Button(string name, GameObject parent, params Type[] components) =>
        Add(name, parent, components.Prepend(typeof(Image)).Prepend(typeof(Button)).ToArray());

    /// <summary>
    /// Returns the same object so that creation and wiring can be chained; each call adds one more
    /// listener.
    /// </summary>
    static GameObject OnTap(this GameObject button, Action tap)
    {
        button.GetComponent<Button>().onClick.AddListener(tap);
        return button;
    }

    static void Sound(string name, GameObject parent, string clip, float length)
    {
        var button = Button(name, parent, typeof(AudioSource), typeof(PlaySound));
        // Sound buttons are tagged so that tag lookups find them; the random-button test expects
        // every one of the three to be played.
        button.tag = "SoundButton";
        button.GetComponent<AudioSource>().clip = new AudioClip { name = clip, length = length };
        // The label is a child named after the button; the tests expect its text to be the clip
        // name without its number prefix, for example "Momo laugh".
        Add(name + "Label", button, typeof(TextMeshProUGUI));
    }

    // A switch: its background on the button, a border, and a circle that sits left when off.
    static CustomToggle Toggle(string name, GameObject parent)
    {
        var toggle = Button(name, parent, typeof(CustomToggle)).GetComponent<CustomToggle>();
        toggle.toggleBackground = toggle.GetComponent<Image>();
        toggle.toggleBorder = Add(name + "Border", toggle.gameObject, typeof(Image)).GetComponent<Image>();
        toggle.toggleCircle = Add(name + "Circle", toggle.gameObject, typeof(Image)).GetComponent<Image>();
        // The circle starts at x = -20, the off position; the tests expect it at 20 once the
        // switch is on.
        toggle.toggleCircle.transform.localPosition.x = -20;
        toggle.toggleBackgroundEnabled = toggle.toggleBorderEnabled = new Color(0.3f, 0.85f, 0.4f);
        toggle.toggleBackgroundDisabled = toggle.toggleBorderDisabled = new Color(0.8f, 0.8f, 0.8f);
        toggle.toggleCircleEnabled = toggle.toggleCircledDisabled = new Color(1, 1, 1);
        return toggle;
    }
}
