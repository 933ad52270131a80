using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlaySound : MonoBehaviour
{
    void Start()
    {
        //Add click listener Delegate
        GetComponent<Button>().onClick.AddListener(TaskOnClick);
        //Sound name from the clip
        string soundText = GetComponent<AudioSource>().clip.name;

        // Strips a leading number of one to five digits plus " - " from the clip name, e.g. "12 -
        // Laugh" shows as "Laugh".
        string pattern = "^[0-9]{1,5} - ";
        soundText = Regex.Replace(soundText, pattern, string.Empty);
        //Get Text Component, set soundName Text
        gameObject.transform.GetChild(0).GetComponent<TextMeshProUGUI>().text = soundText;
    }

    void TaskOnClick()
    {
        SoundController.Instance.PlaySound(gameObject);
    }
}
