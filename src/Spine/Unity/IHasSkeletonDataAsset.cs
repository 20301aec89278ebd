/*
 * Contract for objects exposing a SkeletonDataAsset through a read-only property.
 */
using UnityEngine;

namespace Spine.Unity {
    public interface IHasSkeletonDataAsset {
        SkeletonDataAsset SkeletonDataAsset { get; }
    }
}
