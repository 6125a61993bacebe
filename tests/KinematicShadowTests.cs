/*
 * Checks that activating a kinematic-shadow skeleton utility builds a physics copy beside it under
 * the same parent. The animated bones lose their rigidbodies, joints and colliders, and each then
 * takes the local pose of its matching shadow bone, while the copy follows the unit's position.
 * The bone helper builds the hierarchy and the scale before the utility is switched on, so the
 * copy is made from the finished setup.
 */
using UnityEngine;
using Xunit;

public class KinematicShadowTests : SceneTest {
	/// <summary>
	/// The bone name equals the object name, so shadow paths such as "hip/tail" resolve by the same
	/// names. Physics bones get a joint anchored at 0.5 on x, which the shadow should rescale.
	/// </summary>
	static Transform Bone(string boneName, Transform parent, bool physics) {
		SkeletonUtilityBone bone = Make<SkeletonUtilityBone>(boneName, parent);
		bone.boneName = boneName;
		if(physics) {
			bone.gameObject.AddComponent<Rigidbody>();
			bone.gameObject.AddComponent<Joint>().connectedAnchor = new Vector3(0.5f, 0f, 0f);
			bone.gameObject.AddComponent<BoxCollider>();
		}
		return bone.transform;
	}

	// A physics shadow is built beside the utility (anchors scaled by 2); the animated bones lose
	// their physics and take their shadow bones' local pose each step; the shadow follows the unit.
	[Fact]
	public void AnimatedBonesFollowTheirShadow() {
		Transform unit = new GameObject("Unit").transform;
		// Made inactive so that every bone, the rigidbody and the 2x scale are in place before
		// activation builds the shadow.
		SkeletonUtilityKinematicShadow utility = MakeInactive<SkeletonUtilityKinematicShadow>("SkeletonUtility", unit);
		utility.gameObject.AddComponent<Rigidbody>();
		Transform hip = Bone("hip", utility.transform, true);
		Transform tail = Bone("tail", hip, true);
		Transform head = Bone("head", utility.transform, false);
		unit.localScale = new Vector3(2f, 2f, 1f);
		utility.gameObject.SetActive(true);

		Frames(1);
		Assert.Equal(2, unit.childCount);
		Transform shadow = unit.GetChild(1);
		Assert.Null(shadow.GetComponent<SkeletonUtilityKinematicShadow>());
		Assert.Null(shadow.GetComponentInChildren<SkeletonUtilityBone>());
		// The tail's anchor of 0.5 times the unit's x scale of 2 gives 1 on the shadow's joint.
		Assert.Equal(new Vector3(1f, 0f, 0f), shadow.Find("hip/tail").GetComponent<Joint>().connectedAnchor);
		Assert.Empty(utility.GetComponentsInChildren<Rigidbody>());
		Assert.Empty(utility.GetComponentsInChildren<Joint>());
		Assert.Empty(utility.GetComponentsInChildren<Collider>());

		Quaternion swing = Quaternion.Euler(0f, 0f, 30f);
		shadow.Find("hip/tail").localPosition = new Vector3(0.2f, -0.1f, 0f);
		shadow.Find("hip/tail").localRotation = swing;
		shadow.Find("head").localPosition = new Vector3(0f, 3f, 0f);
		unit.position = new Vector3(4f, 1f, 0f);
		Frames(1);
		Assert.Equal(new Vector3(0.2f, -0.1f, 0f), tail.localPosition);
		Assert.Equal(swing, tail.localRotation);
		// The head was built without physics, so moving its shadow counterpart to y 3 leaves the
		// animated head at zero.
		Assert.Equal(Vector3.zero, head.localPosition);
		Assert.Equal(new Vector3(4f, 1f, 0f), shadow.position);
	}
}
