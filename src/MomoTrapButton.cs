using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using EasyMobile;
using TMPro;

public class MomoTrapButton : MonoBehaviour
{
    public Sprite spriteStop; public Sprite spritePlay;
    private bool playing;
    private int playCount;

    /*
    OnClick Play && Stop Sound of Momotrap
    */
    public void ClickTrapButton()
    {
        if (!playing)
        {
            //Playing group sound
            GetComponent<AudioSource>().Play();
            playCount++;
            // The counter value is passed so a timer from an earlier play can tell it has been
            // superseded by a newer click.
            StartCoroutine(ResetButton(GetComponent<AudioSource>().clip.length,playCount ));
            //Change button Image
            GetComponent<Image>().sprite = spriteStop;
            playing = true;
         }
         else
         {
            //Stop playing sound
            GetComponent<AudioSource>().Stop();
            //Change button Image
            GetComponent<Image>().sprite = spritePlay;
            playing = false;
        }
    }

    /* 
     * Reset the button image to 'stop' to 'play'
    */
    IEnumerator ResetButton(float delay, int play)
    {
        yield return new WaitForSeconds(delay);
        // Only the coroutine from the latest play resets the sprite and the state, so the next tap
        // plays again; a stopped or restarted sound leaves older timers doing nothing.
        if (playing && play == playCount)
        {
            GetComponent<Image>().sprite = spritePlay;
            playing = false;
        }
    }
}
