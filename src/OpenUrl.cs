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
        // Only the Android URL is checked and opened; any string without "http" is treated as
        // empty.
        if (android_url.Contains("http"))
        {
            Application.OpenURL(android_url);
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
