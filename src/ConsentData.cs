/// <summary>
/// Holds the user's two saved consent choices, ads and notifications.
/// </summary>
[System.Serializable]
public class ConsentData {
    public EasyMobile.ConsentStatus relevantAds;
    public EasyMobile.ConsentStatus notifications;
}
