// Stand-in for TMPro's TextMeshProUGUI (TextMesh Pro is not available here); nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}
