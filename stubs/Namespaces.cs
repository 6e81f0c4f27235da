// Stands in for SDK namespaces the scripts name only in a `using` line (some under UNITY_IOS): empty declarations.
namespace AppsFlyerSDK { }
namespace Beebyte.Obfuscator { }
namespace BayatGames.Unity.WebGLLib { }
