namespace Spine.Unity {
    /// <summary>
    /// Basic interface for basic SkeletonRenderer functionality.
    /// </summary>
    public interface ISkeletonComponent {
        SkeletonDataAsset SkeletonDataAsset { get; }
        Skeleton Skeleton { get; }
    }
}
