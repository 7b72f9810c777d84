// Stand-in for Unity's post-processing package (not the package itself): the camera's effect
// component, which renders nothing here, and the helper that destroys its materials.
namespace UnityEngine.PostProcessing
{
    public sealed class PostProcessingBehaviour : Behaviour
    {
    }

    public static class GraphicsUtils
    {
        public static void Destroy(Object obj)
        {
            Object.Destroy(obj);
        }
    }
}
