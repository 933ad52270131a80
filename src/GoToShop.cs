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
        var and = SettingController.Instance.android_url;
        var ios = SettingController.Instance.ios_url;
        // Only the Android link is opened, and only if it contains "http"; otherwise nothing
        // opens.
        if (and.Contains("http"))
        {
            Application.OpenURL(and);
        }
        else
        {
            Debug.Log("url empty");
        }
        

    }
}
