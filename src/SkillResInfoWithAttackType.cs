using UnityEngine;

[System.Serializable]
public class SkillResInfoWithAttackType : SkillResInfo
{
    [SerializeField]
    ParticleSystem _hitEffect; // Effect ParticleSystem 파티클시스템

    public TypeDef.EBossSkillAttackType attackType; // Boss Skill Attack Type 보스 스킬 공격 유형
    public float hitTime; // Hit Time 히트타임
    public bool nearAttackMoving; // Near Attack Moving Enabled 근접 공격 무빙 사용 여부
    public string bossInAnim; // Output Boss Anim Name 보스 애니메이션 명 (공격 하러 갈 때, 주로 사용)
    public string bossOutAnim; // Input Boss Anim Name 보스 애니메이션 명 (돌아올 때, 주로 사용)
    public string charDamageAnim; // Character Damaged Anim Name 캐릭터 데미지 애니메이션 명
    public float charDamageBack; // Character Damaged Move Back Distance 캐릭터 데미지 무빙 백 거리
    public string conSuccessBossAnim; // Success Condition Boss Anim Name 조건 성공 보스 애니메이션 명
    public string conSuccessAnim; // Success Condition Character Anim Name 조건 성공 캐릭터 애니메이션 명
    public AudioClip conSuccessSound; // Success Condition Sound 조건 성공 소리
    public ParticleSystem conSuccessEffect; // Success Condition ParticleSystem 성공 조건 파티클시스템

    private GameObjectDataPool _effectPool = null;
    private GameObjectDataPool _hitEffectPool = null;

    public ParticleSystem conditionSuccessEffect { get; protected set; }

    public override void ReleaseSkillRes()
    {
        if(_effectPool != null) {
            _effectPool.ClearData();
            _effectPool = null;
            // The pool owns this effect, so drop the reference rather than destroy it; the pool's
            // ClearData handles its objects.
            skillEffect = null;
        }

        if(_hitEffectPool != null) {
            _hitEffectPool.ClearData();
            _hitEffectPool = null;
            skillHitEffect = null;
        }

        // Only effects made as single copies in InitSkillRes reach here; the pool branches above
        // already cleared the borrowed references, so a pooled effect is never destroyed twice.
        if(skillEffect != null) {
            GameObject.DestroyImmediate(skillEffect.gameObject);
            skillEffect = null;
        }

        if(skillHitEffect != null) {
            GameObject.DestroyImmediate(skillHitEffect.gameObject);
            skillHitEffect = null;
        }

        if(conditionSuccessEffect != null) {
            GameObject.DestroyImmediate(conditionSuccessEffect.gameObject);
            conditionSuccessEffect = null;
        }

        AudioManager.Instance.AndroidUnloadSound(sound, conSuccessSound);
    }

    public override void InitSkillRes(TypeDef.MonsterSkillInfo skillInfo)
    {
        if(string.IsNullOrEmpty(animName) == false) {
            // Spaces are removed before splitting, so "a, b" gives {"a","b"}; a single name leaves
            // animNames null.
            animNames = animName.Replace(" ", string.Empty).Split(',');
            if(animNames.Length <= 1) {
                animNames = null;
            }
        }

        // Chained-note skills can show several effects at once, so they get pools of 10; other
        // skills share one instance.
        if(skillInfo.skillType == TypeDef.EBossSkillType.NOTE_CONNECTION) {
            if(_effectPool == null && _effect != null) {
                _effectPool = new GameObjectDataPool(10, _effect);
            }

            if(_hitEffectPool == null && _hitEffect != null) {
                _hitEffectPool = new GameObjectDataPool(10, _hitEffect);
            }
        } else {
            if(skillEffect == null && _effect != null) {
                skillEffect = GameUtil.SafeInstantiate(_effect);
            }

            if(skillHitEffect == null && _hitEffect != null) {
                skillHitEffect = GameUtil.SafeInstantiate(_hitEffect);
            }

            // The success effect is only made for non-chained skills; chained skills leave
            // conditionSuccessEffect null.
            if(conditionSuccessEffect == null && conSuccessEffect != null) {
                conditionSuccessEffect = GameUtil.SafeInstantiate(conSuccessEffect);
            }
        }

        // Loaded here and unloaded in ReleaseSkillRes, so each Init call should be matched by one
        // Release.
        AudioManager.Instance.AndroidLoadSound(sound, conSuccessSound);
    }

    public override void EffectSetting(BossMonster bossMosnter)
    {
        // A fresh pooled effect is taken on every call, before the base setting runs on
        // skillEffect and skillHitEffect.
        if(_effectPool != null) {
            skillEffect = _effectPool.UsablePoolData<ParticleSystem>(false, true);
        }

        if(_hitEffectPool != null) {
            skillHitEffect = _hitEffectPool.UsablePoolData<ParticleSystem>(false, true);
        }

        base.EffectSetting(bossMosnter);
    }
}
