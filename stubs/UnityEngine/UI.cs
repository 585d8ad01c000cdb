// Stand-in for the engine's UI namespace: the scripts import it but use none of its types.
namespace UnityEngine.UI
{
}
