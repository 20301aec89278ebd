// Stand-in for the Spine runtime (Spine / Spine.Unity, not available here): only the types the
// project's first-commit Spine files name, without members (src/Spine holds the rest).
namespace Spine
{
    public class AnimationState
    {
    }

    public class AtlasPage
    {
    }

    public class Event
    {
    }

    public class Skeleton
    {
    }
}

namespace Spine.Unity
{
    public class MeshGenerator
    {
    }

    public class SkeletonDataAsset : UnityEngine.Object
    {
    }

    public class SkeletonRenderer : UnityEngine.MonoBehaviour
    {
    }
}
