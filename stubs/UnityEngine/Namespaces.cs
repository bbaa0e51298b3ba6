// Stand-in for the Unity engine (UnityEngine assembly), written for this project: only the members this project calls.
// The project's code only names these namespaces in using lines; one type each keeps the namespace in the assembly.
namespace UnityEngine.UI
{
    public class Image : MonoBehaviour { }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager { }
}
