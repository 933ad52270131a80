/*
 * Counts down whole seconds on a text label, then shows the close button and hides this object. A
 * start of zero closes at once; otherwise each second's coroutine starts the next.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ForceUserToWatch : MonoBehaviour
{
    public GameObject closeButton;
    public Text remainingTimeString;
    private int remainingTime;

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void StartTheCountdown(int time)
    {
        remainingTime = time;

        if (time == 0)
        {
            if (remainingTime <= 0)
            {
                closeButton.SetActive(true);
                gameObject.SetActive(false);
            }
            else
            {
                
                StartCoroutine(StartTheCountdownCoroutine());
            }

        }
        else
        {
           
            
            StartCoroutine(StartTheCountdownCoroutine());

        }
    }


    /// <summary>
    /// Starting from 3, the label reads 3, 2, 1 a second apart, and the close happens 3 seconds in,
    /// when the count reaches zero.
    /// </summary>
    IEnumerator StartTheCountdownCoroutine()
    {
        remainingTimeString.text = remainingTime.ToString();
        yield return new WaitForSeconds(1);
        remainingTime -= 1;
        if (remainingTime <= 0)
        {
            closeButton.SetActive(true);
            gameObject.SetActive(false);
        }
        else
        {
            StartCoroutine(StartTheCountdownCoroutine());
        }



    }
}
