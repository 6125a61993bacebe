/*
 * Declares a callback that takes a SkeletonRenderer, and an interface exposing three such events,
 * LateUpdate and a Skeleton property.
 */
using UnityEngine;
using Spine;

/// <summary>
/// SkeletonRenderer Animationë±ì ë³ê²½ ì¬í­ì ì¸ì¤í´ì¤ë¤
/// </summary>
public delegate void UpdateBonesDelegate(SkeletonRenderer skeletonRenderer);

public interface ISkeletonAnimation
{
    event UpdateBonesDelegate UpdateLocal;
    event UpdateBonesDelegate UpdateWorld;
    event UpdateBonesDelegate UpdateComplete;

    void LateUpdate();

    Skeleton Skeleton { get; }
}
