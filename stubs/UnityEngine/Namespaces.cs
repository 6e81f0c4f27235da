// Stand-in for Unity engine namespaces the scripts name only in `using` lines (ReplayKit under UNITY_IOS).
namespace UnityEngine.SceneManagement { }
namespace UnityEngine.Networking { }
namespace UnityEngine.Apple.ReplayKit { }
