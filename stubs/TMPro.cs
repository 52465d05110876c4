// Stand-in of TextMeshPro (namespace TMPro) for running the project's scripts here; it is not
// TextMeshPro. Text is not rendered: its preferred size follows the length of the text.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text = "";

        public float preferredWidth => 0.5f * text.Length;

        public float preferredHeight => 1;
    }

    public class TextMeshProUGUI : Component
    {
        public string text = "";
    }

    public class TMP_InputField : Component
    {
        public string text = "";
    }

    public class TMP_Dropdown : Component
    {
        public int value;
    }
}
