/*
 * Animated-skeleton contract with three bone-update events, each of type UpdateBonesDelegate
 * taking an ISkeletonAnimation, plus a Skeleton getter.
 */
using UnityEngine;
using Spine;

namespace Spine.Unity {
    public interface ISkeletonAnimation {
        event UpdateBonesDelegate UpdateLocal;
        event UpdateBonesDelegate UpdateWorld;
        event UpdateBonesDelegate UpdateComplete;

        Skeleton Skeleton { get; }
    }

    public delegate void UpdateBonesDelegate (ISkeletonAnimation animated);
}
