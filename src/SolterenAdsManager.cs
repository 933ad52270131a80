using UnityEngine;

public class SolterenAdsManager : MonoBehaviour
{
    public static SolterenAdsManager Instance = null;
    bool firstInterstitialHasBeenDisplayed;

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

    public bool GetFirstInterstitialHasBeenDisplayed()
    {
        return firstInterstitialHasBeenDisplayed;
    }

    /// <summary>
    /// Only an interstitial that was shown counts: it restarts the listening time and the next one
    /// is requested.
    /// </summary>
    public void ShowInterstitialAd()
    {
        if (AdmobManager.Instance.ShowInterstitial())
        {
            firstInterstitialHasBeenDisplayed = true;
            SoundController.Instance.ResetReadingTime();
            AdmobManager.Instance.RequestInterstitial();
        }
    }
}
