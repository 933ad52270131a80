using TMPro;
using UnityEngine;
using UnityEngine.UI;

/*
 * Works for buttons categories, it opens the url of the review or music categories
*/
public class OpenUrl : MonoBehaviour
{
    public string android_url;
    public string ios_url;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(TaskOnClick);
    }

    void TaskOnClick()
    {
        // The iOS URL is opened on an iPhone and the Android URL elsewhere; any string without
        // "http" is treated as empty.
        string url = Application.platform == RuntimePlatform.IPhonePlayer ? ios_url : android_url;
        if (url.Contains("http"))
        {
            Application.OpenURL(url);
        }
        else
        {
            Debug.Log("url empty");
        }
    }

    /// <summary>
    /// Lets other code assign the links at runtime instead of through the inspector.
    /// </summary>
    public void SetUrls(string android, string ios)
    {
        android_url = android;
        ios_url = ios;
    }
}
