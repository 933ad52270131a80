/*
 * Tints this scrollbar with the shared theme colors at start.
 */
using UnityEngine;
using UnityEngine.UI;

public class InitscrollbarColors : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // ColorBlock is a struct, so the edited copy only applies once assigned back.
        ColorBlock cb = GetComponent<Scrollbar>().colors;
        cb.normalColor = SettingController.Instance.mainColor;
        cb.highlightedColor = SettingController.Instance.mainColor;
        cb.pressedColor = SettingController.Instance.secondColor;
        GetComponent<Scrollbar>().colors = cb;
    }
}
