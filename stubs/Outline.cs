// Stand-in for cakeslice.Outline, an outline renderer: a component that is enabled or not; nothing is drawn.
namespace cakeslice
{
    public class Outline : UnityEngine.MonoBehaviour { }
}
