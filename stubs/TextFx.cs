// Stand-in for the TextFx text-effect package (TextFx.LegacyContent.EffectManager): it keeps the text
// it is given, so the start's screen print shows it; PlayAnimation animates nothing.
using UnityEngine;

namespace TextFx.LegacyContent
{
    public class EffectManager : MonoBehaviour
    {
        public string text { get; private set; } = "";
        public void SetText(string newText, bool force) { text = newText; }
        public void PlayAnimation(float delay) { }
    }
}
