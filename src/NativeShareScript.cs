using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using EasyMobile;

public class NativeShareScript : MonoBehaviour
{
    public void Share()
    {
        StartCoroutine(SaveScreenshot());
    }

    IEnumerator SaveScreenshot()
    {
        // Wait till the end of the frame.
        yield return new WaitForEndOfFrame();

        // Save a screenshot.
        string path = Sharing.SaveScreenshot("screenshot");

        // Share the saved image.
        Sharing.ShareImage(path, string.Empty, string.Empty);
    }
}
