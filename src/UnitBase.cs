using UnityEngine;

/// <summary>
/// Base of characters and monsters: the unit's transform, HP and animation.
/// </summary>
public class UnitBase : MonoBehaviour {

	[SerializeField] private float _bossBattleAttackPosX;
	public float BossBattleAttackPosX { get { return _bossBattleAttackPosX; } }

	public Transform unitTransform { get { return transform; } }

	public float curHP { get; protected set; }
	public float maxHP { get; protected set; }

	public string currentAnimName { get; private set; }

	/// <summary>
	/// Keeps the name and plays it on the unit's Spine skeleton, if it has one. The option
	/// ("Current") is not used.
	/// </summary>
	public virtual void PlayUnitAnim(string animName, string option = null) {
		currentAnimName = animName;
		SkeletonAnimation skeleton = GetComponentInChildren<SkeletonAnimation>();
		if(skeleton != null) {
			skeleton.AnimationName = animName;
		}
	}
}
