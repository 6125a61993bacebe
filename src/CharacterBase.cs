using UnityEngine;

/// <summary>
/// The player's unit: damage hooks, heal and the charge of a hold note.
/// </summary>
public class CharacterBase : UnitBase {

	public delegate void PreCharacterDamage(ref float damage);
	public delegate void PostCharacterDamage();

	public event PreCharacterDamage OnPreCharacterDamage;
	public event PostCharacterDamage OnPostCharacterDamage;

	// Mirrored units have a negative z scale.
	public bool flipedUnit { get { return unitTransform.localScale.z < 0f; } }

	public bool isCharging { get; private set; }

	public void InitCharacter(float maxHP) {
		this.maxHP = maxHP;
		curHP = maxHP;
	}

	/// <summary>
	/// Pre handlers may lower the damage before it is applied; post handlers run after.
	/// </summary>
	public void CharacterDamaged(float damage) {
		if(OnPreCharacterDamage != null) {
			OnPreCharacterDamage(ref damage);
		}
		curHP = Mathf.Max(curHP - damage, 0f);
		if(OnPostCharacterDamage != null) {
			OnPostCharacterDamage();
		}
	}

	public void Heal(float healValue) {
		curHP = Mathf.Min(curHP + healValue, maxHP);
	}

	public void StartCharge() {
		isCharging = true;
	}

	public void CancelCharage() {
		isCharging = false;
	}
}
