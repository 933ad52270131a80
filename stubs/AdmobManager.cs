// Stand-in for the AdMob ad service, which is not rebuilt: it keeps the consent, prints each request,
// and "shows" an interstitial only when one has been requested since the last.
using UnityEngine;

public class AdmobManager : MonoBehaviour
{
    public static AdmobManager Instance = null;
    public bool init;
    bool consent;
    bool interstitialLoaded;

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

    public void UserDidProvideConsent(bool consent)
    {
        this.consent = consent;
    }

    public void Init()
    {
        init = true;
        RequestBanner();
        RequestInterstitial();
    }

    public void RequestBanner()
    {
        Debug.Log("AdMob: banner requested, consent " + consent);
    }

    public void RequestInterstitial()
    {
        interstitialLoaded = true;
        Debug.Log("AdMob: interstitial requested, consent " + consent);
    }

    /// <summary>
    /// Shows the loaded interstitial; false when none is loaded.
    /// </summary>
    public bool ShowInterstitial()
    {
        if (!interstitialLoaded)
        {
            return false;
        }
        interstitialLoaded = false;
        Debug.Log("AdMob: interstitial shown");
        return true;
    }
}
