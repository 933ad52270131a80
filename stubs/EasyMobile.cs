// Stand-in for the Easy Mobile plug-in (EasyMobile), which is not rebuilt: the consent, runtime and
// sharing calls of src/. No device or renderer is here: a screenshot is a blank placeholder image,
// and the share sheet is printed.
using System;
using System.IO;
using UnityEngine;

namespace EasyMobile
{
    public enum ConsentStatus { Unknown, Granted, Revoked }

    public static class RuntimeManager
    {
        internal static bool initialized;
        public static void Init()
        {
            initialized = true;
            Debug.Log("EasyMobile: runtime initialized");
        }
        public static bool IsInitialized() => initialized;
    }

    public static class Notifications
    {
        public static bool IsInitialized() => RuntimeManager.IsInitialized();
        public static void GrantDataPrivacyConsent() => Debug.Log("EasyMobile: notifications consent granted");
        public static void RevokeDataPrivacyConsent() => Debug.Log("EasyMobile: notifications consent revoked");
    }

    public static class Sharing
    {
        // A PNG of one white pixel.
        const string BlankPng = "iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAAAAAA6fptVAAAACklEQVR4nGP4DwABAQEAsTj2FAAAAABJRU5ErkJggg==";

        public static string SaveScreenshot(string filename)
        {
            string path = Path.Combine(Application.persistentDataPath, filename + ".png");
            File.WriteAllBytes(path, Convert.FromBase64String(BlankPng));
            return path;
        }

        public static void ShareImage(string imagePath, string message, string subject) =>
            Debug.Log("EasyMobile: share sheet gets " + imagePath);
    }
}
