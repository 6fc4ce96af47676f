// Stand-in for Unity's UI label (UnityEngine.UI.Text): it keeps its text, which the start's screen
// print shows; nothing is drawn.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
    }
}
