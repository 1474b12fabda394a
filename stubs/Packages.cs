// Stand-ins for outside packages that src/ only names: TextMesh Pro's UI text (ClockScript sets
// its text), the post-processing volume (PlayerScript turns its object on and off) and Final IK
// (a namespace in a using).
namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text;
    }
}

namespace UnityEngine.Rendering.PostProcessing
{
    public class PostProcessVolume : MonoBehaviour
    {
    }
}

namespace RootMotion.FinalIK
{
}
