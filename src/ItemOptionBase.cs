/*
 * Shared base for item options attached to the player character. InitItemOption binds the player's
 * character, spawns the activation particle under it and preloads the sound. Subclasses call
 * OptionActivation to play the effect, the sound and an optional animation. Update forwards to
 * UpdateOption each frame only during play states.
 */
using UnityEngine;

public abstract class ItemOptionBase : MonoBehaviour {
	[SerializeField] ParticleSystem _activeEffect;
	[SerializeField] AudioClip _activeSound;
	[SerializeField] string _activeAnim;

	protected CharacterBase _character;

	public TypeDef.ItemOptionData itemOptionData {get; private set;}
	/// <summary>
	/// -1 tells callers the option has no count to show.
	/// </summary>
	public virtual int optionDecisionCount
	{
		get {return -1;}
	}

	void Update()
	{
		if(GameScript.Instance.gameState == TypeDef.EGameState.NORMAL_PLAY	||
		   GameScript.Instance.gameState == TypeDef.EGameState.DEFENCE_PLAY	||
		   GameScript.Instance.gameState == TypeDef.EGameState.ESCAPE_PLAY	||
		   GameScript.Instance.gameState == TypeDef.EGameState.CHASE_PLAY	||
		   GameScript.Instance.gameState == TypeDef.EGameState.ATB_GAUGE	||
		   GameScript.Instance.gameState == TypeDef.EGameState.ATB_CHARACTER_TURN	||
		   GameScript.Instance.gameState == TypeDef.EGameState.ATB_BOSS_TURN ||
		   GameScript.Instance.gameState == TypeDef.EGameState.ATB_BOSS_SKILL_TURN)
		{
			UpdateOption ();
		}
	}

	public virtual void InitItemOption(TypeDef.ItemOptionData optionData)
	{
		itemOptionData = optionData;
		_character = PlayerCharacter.Instance.character;
		// Places the effect one unit lower on z than the character.
		Vector3 pos = _character.unitTransform.position; pos.z -= 1f;
		// The serialized prefab reference is replaced by its instance, so each component should be
		// initialized once.
		_activeEffect = GameUtil.SafeInstantiate (_activeEffect, false, _character.gameObject);
		if(_activeEffect!=null) { _activeEffect.transform.position = pos;}
		AudioManager.Instance.AndroidLoadSound (_activeSound);
	}

	public virtual void ResetItemOption()
	{
	}

	protected virtual void UpdateOption()
	{
	}

	protected void OptionActivation()
	{
		GameUtil.Instance.PlayParticleEndDeactive (_activeEffect, 0f);
		AudioManager.Instance.Play (_activeSound);
		// The animation is optional; an empty name skips it.
		if(!string.IsNullOrEmpty(_activeAnim)) { _character.PlayUnitAnim(_activeAnim, "Current"); }
	}

	public virtual bool Play()
	{
		// The base option does nothing when played and reports that with false.
		return false;
	}
}
