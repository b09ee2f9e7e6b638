// Stand-in for Unity's UI (UnityEngine.UI) and TextMesh Pro (TMPro), which can't run here: only the
// members that the scripts and the start call.
using UnityEngine;

namespace UnityEngine.UI
{
    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class Image : MonoBehaviour
    {
        public Color color = new Color(1, 1, 1, 1);
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }
}

namespace TMPro
{
    public class TMP_InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";

        public Color color = new Color(1, 1, 1, 1);
    }
}
