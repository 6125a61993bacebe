using UnityEngine;

/// <summary>
/// Character skill screen: the learn and upgrade effects and sounds.
/// </summary>
public class CharacterSkillUI : MonoBehaviour {

	[SerializeField] private ParticleSystem _learnEffect;
	public ParticleSystem learnEffect { get { return _learnEffect; } }

	[SerializeField] private ParticleSystem _upgradeEffect;
	public ParticleSystem upgradeEffect { get { return _upgradeEffect; } }

	public AudioClip _learnSound;
	public AudioClip _upgradeSound;
}
