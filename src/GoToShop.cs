using UnityEngine;
using UnityEngine.UI;

public class GoToShop : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(TaskOnClick);
    }

    void TaskOnClick()
    {
        // The iOS link is opened on an iPhone and the Android link elsewhere, only if it contains
        // "http"; otherwise nothing opens.
        var url = Application.platform == RuntimePlatform.IPhonePlayer ? SettingController.Instance.ios_url : SettingController.Instance.android_url;
        if (url.Contains("http"))
        {
            Application.OpenURL(url);
        }
        else
        {
            Debug.Log("url empty");
        }
        

    }
}
