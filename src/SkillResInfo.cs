/*
 * Holds serialized per-skill resource settings: animation names, camera shake, an effect prefab
 * with its attach point, and a sound. InitSkillRes splits a comma-separated animName into choices,
 * instantiates the effect prefab once and loads the sound. EffectSetting hides the effect and
 * attaches it at the boss. ReleaseSkillRes destroys the instance and unloads the sound.
 * SkillResInfoCasting adds one flag.
 */
using UnityEngine;


[System.Serializable]
public class SkillResInfo
{
    public  string                  animName            = null;
    public  string                  nextAnimName        = null;
    public  int                     cameraShake         = 0;

    public  float                   effectStartTime     = 0f;
    [SerializeField]
    protected ParticleSystem        _effect             = null;
    public  string                  effectPosName       = null;

    public  float                   soundStartTime      = 0f;
    public  AudioClip               sound               = null;

    protected string[]              animNames           = null;

    public string                   skillAnimName
    {
        get
        {
            // With one name, animNames stays null and the raw animName is returned.
            if( animNames == null )
            {
                return animName;
            }
            else
            {
                // Integer Random.Range excludes the length, so every entry can be picked, e.g.
                // "Atk1, Atk2" gives either name.
                int index = UnityEngine.Random.Range( 0, animNames.Length );
                return animNames[index];
            }    
        }   
    }

    public ParticleSystem           skillEffect
    {
        get; protected set;
    }

    public ParticleSystem           skillHitEffect
    {
        get; protected set;
    }

    public virtual void ReleaseSkillRes()
    {
        if( skillEffect != null )
        {
            // The instantiated copy is destroyed and cleared, so the next InitSkillRes makes a
            // fresh one.
            GameObject.DestroyImmediate( skillEffect.gameObject );
            skillEffect = null;
        }

        SingletonBase<AudioManager>.Instance.AndroidUnloadSound( sound );
    }

    public virtual void InitSkillRes( TypeDef.MonsterSkillInfo skillInfo )
    {
        // 여러개 나올수 있으니 문자열 쪼개놓기
        if( string.IsNullOrEmpty( animName ) == false )
        {
            animNames = animName.Replace( " ", string.Empty ).Split( ',' );
            
            if( animNames.Length <= 1 ) // 1개면 이꼴로 나눌 필요 없음.
            {
                animNames = null;
            }
        }

        // Instantiated only when no instance exists, so repeated init does not duplicate it.
        if( skillEffect == null && _effect != null )
        {
            skillEffect = GameUtil.SafeInstantiate( _effect );    
        }

        SingletonBase<AudioManager>.Instance.AndroidLoadSound( sound );
    }

    public virtual void EffectSetting( BossMonster bossMosnter )
    {
        if( skillEffect != null )
        {
            // Hidden here; the effect is only parented and placed, not shown.
            skillEffect.gameObject.SetActive( false );

            Transform   parent          = GameSetting.Instance.runtimeGORoot.transform;
            Vector3     effectPosition  = bossMosnter.centerHeightPosition;
            
            // 이펙트 포지션 지정
            if( bossMosnter != null && string.IsNullOrEmpty( effectPosName ) == false )
            {
                Transform effectPosTF = bossMosnter.unitTransform.FindChild( effectPosName );
                if( effectPosTF != null )
                {
                    parent          = effectPosTF;
                    effectPosition  = effectPosTF.position;
                }
            }

            // Position is set in world space after parenting, so it is not offset by the new
            // parent.
            skillEffect.transform.parent   = parent;
            skillEffect.transform.position = effectPosition;
        }
    }
} 

[System.Serializable]
public class SkillResInfoCasting : SkillResInfo
{
    public bool             playingActTime      = false;
}
