// Stand-in for TextMeshPro (TMPro): a text component that only holds its text.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
    }
}
