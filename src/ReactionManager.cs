using UnityEngine;

/// <summary>
/// Holds the reaction data of the note set being played.
/// </summary>
public class ReactionManager : MonoBehaviour {

	static public ReactionManager Instance { get; private set; }

	public TypeDef.ReactionData reactionData { get; set; }

	void Awake() {
		Instance = this;
	}

	void OnDestroy() {
		Instance = null;
	}

	/// <summary>
	/// The entries that have a reaction monster and no result yet.
	/// </summary>
	public BetterList<TypeDef.ReactionData.Data> CurrentReactionDatas() {
		BetterList<TypeDef.ReactionData.Data> datas = new BetterList<TypeDef.ReactionData.Data>();
		if(reactionData != null) {
			for(int i = 0; i < reactionData.Count; i++) {
				if(reactionData[i].reactionMonster != null && reactionData[i].reactionResult == TypeDef.ENoteResult.MAX) {
					datas.Add(reactionData[i]);
				}
			}
		}
		return datas;
	}
}
