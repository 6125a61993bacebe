// Stand-in for the Spine runtime: the Spine types the game names, SkeletonRenderer, SkeletonAnimation, SkeletonUtilityBone.
using UnityEngine;

namespace Spine {
	public class Skeleton {
	}

	public class Skin {
	}

	public class Event {
	}

	public class ExposedList<T> {
	}

	public class AtlasPage {
	}

	public class RegionAttachment {
	}

	public class MeshAttachment {
	}

	public class SkinnedMeshAttachment {
	}

	public class BoundingBoxAttachment {
	}
}

public class SkeletonRenderer : MonoBehaviour {
}

// Plays one looping animation by name; null stops it.
public class SkeletonAnimation : SkeletonRenderer {
	[SerializeField] string _animationName;

	public string AnimationName {
		get { return _animationName; }
		set { _animationName = value; }
	}
}

// Follows the Spine bone named boneName.
public class SkeletonUtilityBone : MonoBehaviour {
	public string boneName;
}
