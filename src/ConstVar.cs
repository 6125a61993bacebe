using System.Globalization;
using System.Text.RegularExpressions;

/// <summary>
/// Conversions between table/script strings and the game's enums, note-type tests, id parsing and
/// number formatting. Keywords are the enum member names (any case); an unknown one gives the
/// enum's 0 member.
/// </summary>
public static class ConstVar {

	static T ToEnum<T>(string s) where T : struct {
		T value;
		System.Enum.TryParse(s, true, out value);
		return value;
	}

	public static TypeDef.EBossSkillType toBossSkillType(string s) {
		return ToEnum<TypeDef.EBossSkillType>(s);
	}

	public static TypeDef.EBossSkillCondition toBossSkillConditionType(string s) {
		return ToEnum<TypeDef.EBossSkillCondition>(s);
	}

	public static TypeDef.EBossSkillNotePlay toBossSkillNotePlayType(string s) {
		return ToEnum<TypeDef.EBossSkillNotePlay>(s);
	}

	public static TypeDef.EBossPositionChange toBossSkillChangePosition(string s) {
		return ToEnum<TypeDef.EBossPositionChange>(s);
	}

	public static TypeDef.EMonsterAppearType toMonsterAppearType(string s) {
		return ToEnum<TypeDef.EMonsterAppearType>(s);
	}

	// "EN", "ES", "PT"
	public static TypeDef.ELanguageType toLanguageType(string langString) {
		return ToEnum<TypeDef.ELanguageType>(langString);
	}

	public static string toLanguageTypeString(TypeDef.ELanguageType langType) {
		return langType.ToString();
	}

	// A cost string is a currency letter and an amount: "G500" gold, "C10" cash, "J5" jewel, "P1" payment.
	public static TypeDef.ECostType toCostType(string cost) {
		switch(cost[0]) {
		case 'C': return TypeDef.ECostType.CASH;
		case 'J': return TypeDef.ECostType.JEWEL;
		case 'P': return TypeDef.ECostType.PAYMENT;
		default: return TypeDef.ECostType.GOLD;
		}
	}

	public static int toCostValue(string cost) {
		return int.Parse(cost.Substring(1));
	}

	// tk2d clip of a key note of that colour, before the skin set name: "KeyNote_ATTACK".
	public static string toKeyNoteAimName(TypeDef.ENoteColorType colorType) {
		return "KeyNote_" + colorType.ToString();
	}

	// Colour part of the hold band and arrow sprite names: "ATTACK" in "Arrow_ATTACK".
	public static string toNoteColorTypeName(TypeDef.ENoteColorType colorType) {
		return colorType.ToString();
	}

	public static bool IsHoldNote(TypeDef.ENoteType noteType) {
		return noteType == TypeDef.ENoteType.HOLD || noteType == TypeDef.ENoteType.HOLD_L || noteType == TypeDef.ENoteType.HOLD_R;
	}

	public static bool IsHoldEndNote(TypeDef.ENoteType noteType) {
		return noteType >= TypeDef.ENoteType.HOLD_END && noteType <= TypeDef.ENoteType.HOLD_END_DRAG_DOWN;
	}

	// The character's action for a note: taps by lane, swipes by direction, holds charge.
	public static TypeDef.EActionType toActionType(TypeDef.ENoteType noteType) {
		switch(noteType) {
		case TypeDef.ENoteType.NORMAL:		return TypeDef.EActionType.NORMAL_1;
		case TypeDef.ENoteType.NORMAL_L:	return TypeDef.EActionType.NORMAL_2;
		case TypeDef.ENoteType.NORMAL_R:	return TypeDef.EActionType.NORMAL_3;

		case TypeDef.ENoteType.HOLD:
		case TypeDef.ENoteType.HOLD_L:
		case TypeDef.ENoteType.HOLD_R:		return TypeDef.EActionType.HOLD_CHARGE;

		case TypeDef.ENoteType.HOLD_END:	return TypeDef.EActionType.HOLD_CHARGE_NORMAL;
		case TypeDef.ENoteType.HOLD_END_DRAG:
		case TypeDef.ENoteType.HOLD_END_DRAG_MID:	return TypeDef.EActionType.HOLD_CHARGE_FRONT;
		case TypeDef.ENoteType.HOLD_END_DRAG_UP:	return TypeDef.EActionType.HOLD_CHARGE_UP;
		case TypeDef.ENoteType.HOLD_END_DRAG_DOWN:	return TypeDef.EActionType.HOLD_CHARGE_DOWN;

		case TypeDef.ENoteType.DRAG:
		case TypeDef.ENoteType.DRAG_MID:
		case TypeDef.ENoteType.DRAG_MID_L:
		case TypeDef.ENoteType.DRAG_MID_R:	return TypeDef.EActionType.DRAG_FRONT;
		case TypeDef.ENoteType.DRAG_UP:
		case TypeDef.ENoteType.DRAG_UP_L:
		case TypeDef.ENoteType.DRAG_UP_R:	return TypeDef.EActionType.DRAG_UP;
		case TypeDef.ENoteType.DRAG_DOWN:
		case TypeDef.ENoteType.DRAG_DOWN_L:
		case TypeDef.ENoteType.DRAG_DOWN_R:	return TypeDef.EActionType.DRAG_DOWN;

		default:							return TypeDef.EActionType.MAX;
		}
	}

	// Normal stage id "T{w}Z{z}S{m}", e.g. "T1Z2S5".
	public static bool parseStageID(string stageID, out int worldIndex, out int zoneIndex, out int mapIndex) {
		return ParseID(stageID, "S", out worldIndex, out zoneIndex, out mapIndex);
	}

	// Zone dungeon id "T{w}Z{z}ZD{m}", e.g. "T1Z2ZD3".
	public static bool parseZoneDungeonID(string stageID, out int worldIndex, out int zoneIndex, out int mapIndex) {
		return ParseID(stageID, "ZD", out worldIndex, out zoneIndex, out mapIndex);
	}

	static bool ParseID(string id, string mapTag, out int worldIndex, out int zoneIndex, out int mapIndex) {
		worldIndex = zoneIndex = mapIndex = 0;
		Match m = Regex.Match(id, "^T(\\d+)Z(\\d+)" + mapTag + "(\\d+)$");
		if(!m.Success)
			return false;

		worldIndex = int.Parse(m.Groups[1].Value);
		zoneIndex = int.Parse(m.Groups[2].Value);
		mapIndex = int.Parse(m.Groups[3].Value);
		return true;
	}

	// Fixed number of decimals: DoubleToString(25, 1) is "25.0". Cut off past the last decimal
	// (99.96 gives "99.9"), or rounded when round is true.
	public static string DoubleToString(double value, int decimals, bool round = false) {
		decimal scale = (decimal)System.Math.Pow(10, decimals);
		decimal d = (decimal)value * scale;
		d = round ? System.Math.Round(d, System.MidpointRounding.AwayFromZero) : System.Math.Truncate(d);
		return (d / scale).ToString("F" + decimals, CultureInfo.InvariantCulture);
	}
}
