// Stand-in for TextMesh Pro (TMPro), which is not rebuilt: only the text that src/ sets.
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour { public string text; }
}
