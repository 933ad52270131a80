/*
 * Picks a random object tagged SoundButton when its button is clicked, and hands it to the shared
 * SoundController to play.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PlayRandomSound : MonoBehaviour
{
    void Start()
    {
        //Add click listener Delegate
        GetComponent<Button>().onClick.AddListener(TaskOnClick);
    }

    void TaskOnClick()
    {
        GameObject[] soundButtons = GameObject.FindGameObjectsWithTag("SoundButton");
        SoundController.Instance.PlaySound(soundButtons[UnityEngine.Random.Range(0, soundButtons.Length)]);
    }
}
