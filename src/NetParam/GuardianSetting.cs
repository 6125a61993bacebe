using JsonFx.Json;

namespace NetParam
{
    /// <summary>
    /// One guardian's defence setup sent with gBattle/setGuardianAll.
    /// </summary>
    [JsonOptIn]
    public class GuardianSetting
    {
        [JsonMember]
        public string uid;
        [JsonMember]
        public TypeDef.GuardianInfo.SkillInfo[] skillInfos;
        [JsonMember]
        public string dropObjectID;
    }
}
