using UnityEngine;

/// <summary>
/// Pooled monster: stats, damage and death, and the appear move.
/// </summary>
public class MonsterBase : UnitBase {

	[SerializeField] private TypeDef.EUnitType _unitType = TypeDef.EUnitType.NORMAL_MONSTER;
	public TypeDef.EUnitType unitType { get { return _unitType; } }

	public float atk { get; private set; }
	public float dex { get; private set; }

	private float _appearStartX;
	private float _appearTargetX;
	private float _appearTime;
	private float _appearElapsed;

	public void InitMonster(float atk, float dex, float hp) {
		this.atk = atk;
		this.dex = dex;
		maxHP = hp;
		curHP = hp;
	}

	/// <summary>
	/// At 0 HP the monster dies and goes back to its pool inactive.
	/// </summary>
	public void UnitDamaged(float damage, TypeDef.EDamageType damageType, TypeDef.ENoteResult noteResult, object attacker) {
		curHP = Mathf.Max(curHP - damage, 0f);
		if(curHP <= 0f) {
			PlayUnitAnim("Death");
			gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Puts the monster at startPos and moves it in x to targetPos.x over time seconds; a time of 0
	/// (the NORMAL appear type) walks it there at GameSetting's defaultMonSpeed. The flags, appear type
	/// and appear position (visual variants) are not used.
	/// </summary>
	public void Appearance(Vector3 startPos, Vector2 targetPos, float time, bool flag1, bool flag2, TypeDef.EMonsterAppearType appearType, Vector3 appearPos) {
		_appearStartX = startPos.x;
		_appearTargetX = targetPos.x;
		_appearTime = time > 0f ? time : Mathf.Abs(targetPos.x - startPos.x) / GameSetting.Instance.defaultMonSpeed;
		_appearElapsed = 0f;
		unitTransform.position = startPos;
	}

	void Update() {
		if(_appearElapsed < _appearTime) {
			_appearElapsed += Time.deltaTime;
			Vector3 pos = unitTransform.position;
			pos.x = Mathf.Lerp(_appearStartX, _appearTargetX, _appearElapsed / _appearTime);
			unitTransform.position = pos;
		}
	}
}
