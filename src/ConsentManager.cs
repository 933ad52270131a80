/*
 * Asks for, stores and applies the user's consent for relevant ads and notifications. At start,
 * one persistent instance wires the two toggles to ConsentData and loads any saved choices from
 * disk. It then either opens the dialog or, when both choices are decided, applies them at once.
 * ShowConsentDialog snapshots the current choices so that a later ApplyConsent can tell what
 * changed; ApplyConsent passes the choices to the ad and notification services and saves them with
 * Push.
 */
using EasyMobile;
using UnityEngine;
using UnityEngine.UI;

public class ConsentManager : MonoBehaviour {
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys itself in Awake.
    /// </summary>
    public static ConsentManager Instance = null;

    /// <summary>
    /// Changed by the toggle handlers, replaced by Pull and saved by Push; a new one starts with
    /// both choices Unknown.
    /// </summary>
    public ConsentData ConsentData = new ConsentData();

    public GameObject consentDialog;
    public CustomToggle relevantAdsToggle;
    public CustomToggle notificationsToggle;

    /// <summary>
    /// The choices as they stood when the dialog last opened; ApplyConsent compares against them to
    /// act only on a change.
    /// </summary>
    ConsentStatus lastValueRelevantAds;
    ConsentStatus lastValueNotification;
    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }
    }
    // Start is called before the first frame update
    void Start()
    {
        // Only these toggle events change the choices, so a choice left untouched in the dialog
        // stays as loaded.
        relevantAdsToggle.OnToggleEnabled += () => ConsentData.relevantAds = ConsentStatus.Granted;
        relevantAdsToggle.OnToggleDisabled += () => ConsentData.relevantAds = ConsentStatus.Revoked;
        notificationsToggle.OnToggleEnabled += () => ConsentData.notifications = ConsentStatus.Granted;
        notificationsToggle.OnToggleDisabled += () => ConsentData.notifications = ConsentStatus.Revoked;

        //check if has data
        if (!System.IO.File.Exists(ConsentDataPath()))
        {
            Debug.Log("No gameData file detected => push");
            ConsentData = new ConsentData();
        }
        else
        {
            Debug.Log("GameData file has been detected => pull");
            // If the file exists but cannot be read, ConsentData keeps its prior value, a new
            // instance whose choices are still Unknown.
            Pull();
        }

        // An undecided choice reopens the dialog, so a first run always asks; once both choices
        // are Granted or Revoked, later runs apply them without asking.
        if (ConsentData.relevantAds == ConsentStatus.Unknown || ConsentData.notifications  == ConsentStatus.Unknown)
        {
            ShowConsentDialog();
        }
        else
        {
            ApplyConsent();
        }
    }


    public void ShowConsentDialog()
    {
        lastValueRelevantAds = ConsentData.relevantAds;
        lastValueNotification = ConsentData.notifications;
        // SetDefault raises no toggle event, so an Unknown choice shows as off but stays Unknown
        // until the user flips it.
        relevantAdsToggle.SetDefault(ConsentData.relevantAds == ConsentStatus.Granted);
        notificationsToggle.SetDefault(ConsentData.notifications == ConsentStatus.Granted);

        consentDialog.SetActive(true);
    }

    public void ApplyConsent()
    {
        consentDialog.SetActive(false);

        // Anything but Granted, Unknown included, takes the no-consent path. The first apply
        // initializes the ad manager; later ones request banner and interstitial again only if the
        // ads choice differs from the snapshot.
        if (ConsentData.relevantAds == ConsentStatus.Granted)
        {
            AdmobManager.Instance.UserDidProvideConsent(true);
            if (!AdmobManager.Instance.init)
            {
                AdmobManager.Instance.Init();    
            }
            else
            {
                if (lastValueRelevantAds != ConsentData.relevantAds)
                {
                    AdmobManager.Instance.RequestBanner();
                    AdmobManager.Instance.RequestInterstitial();
                }
            }
           
        }
        else
        {
            AdmobManager.Instance.UserDidProvideConsent(false);
            if (!AdmobManager.Instance.init)
            {
                AdmobManager.Instance.Init();    
            }
            else
            {
                if (lastValueRelevantAds != ConsentData.relevantAds)
                {
                    AdmobManager.Instance.RequestBanner();
                    AdmobManager.Instance.RequestInterstitial();
                }
            }
           
        }

        if (ConsentData.notifications == ConsentStatus.Granted)
        {
            // The notifications module always gets the current choice; OneSignal is told only when
            // the choice changed and notifications are already initialized.
            Notifications.GrantDataPrivacyConsent();
            if (lastValueNotification != ConsentData.notifications)
            {
                if (Notifications.IsInitialized())
                {
                    OneSignal.UserDidProvideConsent(ConsentData.notifications == ConsentStatus.Granted);   
                }
            }
        }
        else
        {
            Notifications.RevokeDataPrivacyConsent();
            if (lastValueNotification != ConsentData.notifications)
            {
                if (Notifications.IsInitialized())
                {
                    OneSignal.UserDidProvideConsent(ConsentData.notifications == ConsentStatus.Granted);   
                }
            }
        }

        // Runs after the consent calls above, so the runtime starts with consent already set.
        if (!RuntimeManager.IsInitialized())
        {
            RuntimeManager.Init();
        }

        Push();


    }
    public void Push()
    {
        // Writes all of ConsentData to consent.dat under persistentDataPath; a failure is only
        // logged and the choices in memory stay in effect.
        bool status = SerializationUtils.SerializeToFile(ConsentDataPath(), ConsentData);
        if (status)
        {
            Debug.Log("Push succeeded");
        }
        else
        {
            Debug.Log("Push failed");
        }
    }
    
    public void Pull()
    {
        // A null result keeps the current ConsentData, so a failed read never clears choices
        // already held.
        ConsentData consentData = SerializationUtils.DeserializeFromFile<ConsentData>(ConsentDataPath());
        if (consentData != null)
        {
            ConsentData = consentData;
            Debug.Log("Pull succeeded");
        }
        else
        {
            Debug.Log("Pull failed");
        }
    }
    
    
    
    private string ConsentDataPath()
    {
        return Application.persistentDataPath + "/consent.dat";
    }
}
