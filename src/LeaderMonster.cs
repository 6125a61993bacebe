/// <summary>
/// Leader of a stage's monsters.
/// </summary>
public class LeaderMonster : MonsterBase {
}
