/*
 * Plays each clip on a temporary AudioSource added to this object, and decides when to show
 * interstitial ads. readingTime grows only while any source exists. PlaySound compares it with the
 * allowed reading time scaled by factor. ResetReadingTime clears it and multiplies factor, so
 * later ads need longer listening. The mute button shows only while sources exist and overlapping
 * is enabled.
 */
using UnityEngine;
using UnityEngine.Networking;

public class SoundController : MonoBehaviour
{
    public static SoundController Instance = null;
    public GameObject muteButton;
    public float readingTime;
    int numberPlayedSound;
    public float factor = 1;


    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }

    void Update()
    {
        if (muteButton.activeSelf && GetComponents<AudioSource>().Length == 0)
        {
            muteButton.SetActive(false);
        }
        else if (!muteButton.activeSelf && GetComponents<AudioSource>().Length > 0 && SettingController.Instance.enabledSimultaneousSounds)
        {
            muteButton.SetActive(true);
        }
    }

    void FixedUpdate()
    {
        if (GetComponents<AudioSource>().Length > 0)
        {
            readingTime += Time.fixedDeltaTime;
        }
    }

    public void PlaySound(GameObject prefabCard)
    {
        for (int i = GetComponents<AudioSource>().Length - 1; i >= 0; i--)
        {
            // When overlapping is disabled, every source still playing is destroyed before the new
            // one starts.
            if (GetComponents<AudioSource>()[i].isPlaying && !SettingController.Instance.enabledSimultaneousSounds)
            {
                Destroy(GetComponents<AudioSource>()[i]);
            }
        }

        AudioSource newAudioSource = gameObject.AddComponent<AudioSource>();
        newAudioSource.clip = prefabCard.GetComponent<AudioSource>().clip;
        newAudioSource.Play();

        numberPlayedSound++;

        // The source removes itself after the clip's length, which stops readingTime once no other
        // source remains.
        Destroy(newAudioSource, newAudioSource.clip.length);

        if(numberPlayedSound > 1 && !SolterenAdsManager.Instance.GetFirstInterstitialHasBeenDisplayed())
        {
            SolterenAdsManager.Instance.ShowInterstitialAd();
        }
        else if (readingTime > SettingController.Instance.readingTimeAllowedBeforeAd*factor)
        {
            SolterenAdsManager.Instance.ShowInterstitialAd();
        }
    }

    /**
     * Stop Playing Sounds
   */
    public void StopCurrentSounds()
    {
        for (int i = GetComponents<AudioSource>().Length - 1; i >= 0; i--)
        {
            Destroy(GetComponents<AudioSource>()[i]);
        }
    }

    public void ResetReadingTime()
    {
        readingTime = 0;
        factor *= SettingController.Instance.adReductionFactor;
    }
}
