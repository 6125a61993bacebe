// Stand-in for the game's server (not rebuilt): one account kept in memory, answering in process the requests PacketManager posts.
using System.Collections.Generic;
using System.Text.Json;

namespace GameServer {

	/// <summary>
	/// Register with Host.Route(URL.requestURL, server.Handle). Replies are JSON objects:
	/// {"ok":true,...} or {"ok":false,"error":"..."}.
	/// </summary>
	public class Server {

		// Balance per currency letter of the cost strings ("G" gold, "C" cash, "J" jewel).
		public Dictionary<string, int> balance { get; } = new Dictionary<string, int>();
		// Purchased extra guardian skill slots.
		public int extGBattleSkillSlot { get; set; }
		// Last saved defender and its settings (the posted JSON array of guardian settings).
		public string guardianUID { get; set; }
		public string guardianSettings { get; set; }

		public string Handle(string path, Dictionary<string, string> fields) {
			switch (path) {
			case "store/purchaseGBattleSkillSlot":
				return PurchaseGBattleSkillSlot(fields["gameItemTID"], fields["cost"]);
			case "gBattle/setGuardianAll":
				guardianUID = fields["guardianUID"];
				guardianSettings = fields["settings"];
				return Reply(new Dictionary<string, object> { { "ok", true } });
			default:
				return Error("UNKNOWN_PATH");
			}
		}

		// The cost is a currency letter and an amount ("C100"); it is paid from that currency.
		private string PurchaseGBattleSkillSlot(string gameItemTID, string cost) {
			string currency = cost.Substring(0, 1);
			int amount = int.Parse(cost.Substring(1));
			int money;
			balance.TryGetValue(currency, out money);
			if (money < amount)
				return Error("NOT_ENOUGH_MONEY");

			balance[currency] = money - amount;
			extGBattleSkillSlot++;
			return Reply(new Dictionary<string, object> {
				{ "ok", true },
				{ "gameItemTID", gameItemTID },
				{ "cost", cost },
				{ "remainMoney", balance[currency] },
				{ "extGBattleSkillSlot", extGBattleSkillSlot },
			});
		}

		private static string Error(string code) {
			return Reply(new Dictionary<string, object> { { "ok", false }, { "error", code } });
		}

		private static string Reply(Dictionary<string, object> reply) {
			return JsonSerializer.Serialize(reply);
		}
	}
}
