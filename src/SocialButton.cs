/*
 * Opens the social panel from a button. A click resets every tab button's normal colour and shows
 * the panel. Each frame, the random button is hidden while the panel is shown and shown again once
 * the panel is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class SocialButton : MonoBehaviour
{
    public GameObject socialPanel;
    public GameObject randomButton;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(TaskOnClick);
    }

    void TaskOnClick()
    {
        GameObject[] tabs = GameObject.FindGameObjectsWithTag("tabButton");
        foreach (GameObject tab in tabs)
        {
            // ColorBlock is a struct, so the copy is edited and then written back to the button.
            ColorBlock colorBlock = tab.GetComponent<Button>().colors;
            colorBlock.normalColor = new Color(26f / 255f, 120 / 255f, 182f / 255f, 1);
            tab.GetComponent<Button>().colors = colorBlock;
        }
        // Hides the first active object tagged ScrollView, if one is still shown.
        GameObject.FindGameObjectWithTag("ScrollView")?.SetActive(false);
        //Active the social media panel
        socialPanel.SetActive(true);
    }

    void Update()
    {
        if (socialPanel.activeSelf && randomButton.activeSelf)
        {
            randomButton.SetActive(false);
        }
        if (!socialPanel.activeSelf && !randomButton.activeSelf)
        {
            randomButton.SetActive(true);
        }
    }
}
