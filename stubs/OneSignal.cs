// Stand-in for the OneSignal push-notification SDK, which is not rebuilt: it prints the consent it is given.
public static class OneSignal
{
    public static void UserDidProvideConsent(bool consent) => UnityEngine.Debug.Log("OneSignal: user consent " + consent);
}
