/// <summary>
/// Chooses the monster that reacts to a note.
/// </summary>
public abstract class MonsterSpawnManager {

	public abstract MonsterBase GetMonsterSpawn(float reactionTime);
}
