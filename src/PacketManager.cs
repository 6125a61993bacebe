using UnityEngine;
using System.Collections;

/// <summary>
/// Server requests: each posts a WWWForm to its RnRURL endpoint in a coroutine and hands the
/// reply ({"ok":true,...} or {"ok":false,"error":...}) to the callback. A request that fails or
/// is refused calls back with ok = false.
/// </summary>
public class PacketManager : SingletonBase<PacketManager> {

	private delegate void ReplyHandler(bool ok, JSON.JsonObject reply);

	// Fields: gameItemTID, cost. Reply: gameItemTID, cost, remainMoney, extGBattleSkillSlot.
	public void RequestPurchaseGBattleSkillSlot(string gameItemTID, string cost, DrariNorClientDelegate.Store_PurchaseGBattleSkillSlot callback) {
		WWWForm form = new WWWForm();
		form.AddField("gameItemTID", gameItemTID);
		form.AddField("cost", cost);
		StartCoroutine(Post(RnRURL.store.purchaseGBattleSkillSlot, form, (ok, reply) => {
			if (ok)
				callback(true, reply["gameItemTID"].str(), reply["cost"].str(), reply["remainMoney"].integer(), reply["extGBattleSkillSlot"].integer());
			else
				callback(false, gameItemTID, cost, 0, 0);
		}));
	}

	// Fields: guardianUID, settings (JSON array of NetParam.GuardianSetting).
	public void RequestSetGuardianAll(string guardianUID, NetParam.GuardianSetting[] guardianSettings, DrariNorClientDelegate.GBattle_SettingSave callback) {
		WWWForm form = new WWWForm();
		form.AddField("guardianUID", guardianUID);
		form.AddField("settings", JSON.JsonObject.stringify(guardianSettings));
		StartCoroutine(Post(RnRURL.guardianBattle.setGuardianAll, form, (ok, reply) => {
			callback(ok);
		}));
	}

	private IEnumerator Post(string url, WWWForm form, ReplyHandler handler) {
		WWW www = new WWW(url, form);
		yield return www;

		JSON.JsonObject reply = (null == www.error) ? JSON.JsonObject.parse(www.text) : null;
		if (null != reply && reply["ok"].boolean())
			handler(true, reply);
		else
			handler(false, reply);
	}
}
