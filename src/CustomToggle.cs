/*
 * Draws a sliding on/off switch and reports changes through two events. The circle's horizontal
 * position decides the state. Each frame, Update reads the sign of that position, flips isEnabled
 * when the two disagree and raises the matching event, and the colors follow isEnabled. A click
 * starts a short slide to the mirrored position, and SetDefault jumps the circle to one side
 * without raising an event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CustomToggle : MonoBehaviour {
    public Image toggleBackground;
    public Image toggleBorder;
    public Image toggleCircle;

    public Color toggleBackgroundEnabled;
    public Color toggleBackgroundDisabled;
    public Color toggleBorderEnabled;
    public Color toggleBorderDisabled;
    public Color toggleCircleEnabled;
    public Color toggleCircledDisabled;

    /// <summary>
    /// If set directly while the circle sits on the other side, Update flips it back and raises an
    /// event.
    /// </summary>
    public bool isEnabled;


    public event Action OnToggleDisabled;
    public event Action OnToggleEnabled;
    // Start is called before the first frame update
    void Start()
    {
        GetComponent<Button>().onClick.AddListener(Switch);
    }

    // Update is called once per frame
    void Update()
    {
        if (isEnabled)
        {
            toggleBackground.color = toggleBackgroundEnabled;
            toggleBorder.color = toggleBorderEnabled;
            toggleCircle.color = toggleCircleEnabled;
        }
        else
        {
            toggleBackground.color = toggleBackgroundDisabled;
            toggleBorder.color = toggleBorderDisabled;
            toggleCircle.color = toggleCircledDisabled;
        }

        // An x above zero means on, and exactly zero counts as off. Events fire only on a change,
        // so a slide raises one, on the first frame the circle passes zero.
        if (toggleCircle.GetComponent<RectTransform>().localPosition.x > 0)
        {
            if (!isEnabled)
            {
                isEnabled = true;
                OnToggleEnabled?.Invoke();
            }
        }
        else
        {
            if (isEnabled)
            {
                isEnabled = false;
                OnToggleDisabled?.Invoke();
            }
        }

    }

    void Switch()
    {
        
        // Clicks are ignored while the slide runs; CircleTranslaton adds the listener back once
        // the circle arrives.
        GetComponent<Button>().onClick.RemoveAllListeners();

        StartCoroutine(CircleTranslaton());

    }

    public void SetDefault(bool isEnabledDefault)
    {
        // Set before the circle moves, so Update finds the two agreeing and fires nothing.
        isEnabled = isEnabledDefault;
        if (isEnabledDefault)
        {
            Vector3 tmpAbs = toggleCircle.GetComponent<RectTransform>().localPosition;
            tmpAbs.x = Mathf.Abs(tmpAbs.x);
            toggleCircle.GetComponent<RectTransform>().localPosition = tmpAbs;
        }
        else
        {
            Vector3 tmpAbs = toggleCircle.GetComponent<RectTransform>().localPosition;
            tmpAbs.x = -Mathf.Abs(tmpAbs.x);
            toggleCircle.GetComponent<RectTransform>().localPosition = tmpAbs;

        }
            
            
    }

    IEnumerator CircleTranslaton()
    {
        gameObject.SetActive(true);
        float elapsedTime = 0;
        // The slide mirrors the current x: from -30 it runs to 30, reaching 0 at 0.2 s. Lerp
        // clamps t at 1, so after about 0.4 s x equals max exactly and the loop ends.
        var min = toggleCircle.GetComponent<RectTransform>().localPosition.x;
        var max = -toggleCircle.GetComponent<RectTransform>().localPosition.x;
        Vector3 tmp = toggleCircle.GetComponent<RectTransform>().localPosition;
        while (tmp.x != max)
        {
            tmp.x = Mathf.Lerp(min, max, elapsedTime / 0.4f);
            toggleCircle.GetComponent<RectTransform>().localPosition = tmp;
            elapsedTime += Time.deltaTime;
            yield return new WaitForEndOfFrame();
            if (tmp.x == max)
            {
                GetComponent<Button>().onClick.AddListener(Switch);
            }
            
        }
    }
}
