// Stand-in for TextMeshPro's TMP_Text: a component that stores the text set on it; nothing is rendered.
using System.Runtime.CompilerServices;
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        // Kept out of line like the engine's own setter, so a Harmony patch on it always takes.
        public string text { get; [MethodImpl(MethodImplOptions.NoInlining)] set; }
    }
}
