/*
 * Builds ReactionData from a KeyNoteSetData note list and a game state, then checks each entry's
 * note type, reaction, action and starting result. In normal play, taps and swipes attack with
 * actions picked per note kind, holds charge, and hold ends attack in their swipe direction.
 * Defence, boss-turn and escape states remap taps, holds and hold ends.
 */
using Xunit;
using TypeDef;

public class ReactionDataTests {
	static ReactionData Build(EGameState state, params ENoteType[] notes) {
		KeyNoteSetData set = new KeyNoteSetData();
		set.noteSetData = notes;
		// The set's total count is the list length, six here, which becomes data.Count.
		set.totalNoteCount = notes.Length;
		return new ReactionData(set, state);
	}

	static void AssertEntry(ReactionData.Data data, ENoteType note, EReactionType reaction, EActionType action) {
		Assert.Equal(note, data.noteType);
		Assert.Equal(reaction, data.reactionType);
		Assert.Equal(action, data.actionType);
		// Every new entry starts with result MAX.
		Assert.Equal(ENoteResult.MAX, data.reactionResult);
	}

	[Fact]
	public void NormalPlayAttacksByNoteAndChargesOnHolds() {
		ReactionData data = Build(EGameState.NORMAL_PLAY, ENoteType.NONE, ENoteType.NORMAL_R, ENoteType.DRAG_UP_L,
			ENoteType.DRAG_MID, ENoteType.HOLD_L, ENoteType.HOLD_END_DRAG_DOWN);

		Assert.Equal(6, data.Count);
		// A NONE note gets reaction NONE and action MAX in every state.
		AssertEntry(data[0], ENoteType.NONE, EReactionType.NONE, EActionType.MAX);
		AssertEntry(data[1], ENoteType.NORMAL_R, EReactionType.ATTACK, EActionType.NORMAL_3);
		AssertEntry(data[2], ENoteType.DRAG_UP_L, EReactionType.ATTACK, EActionType.DRAG_UP);
		AssertEntry(data[3], ENoteType.DRAG_MID, EReactionType.ATTACK, EActionType.DRAG_FRONT);
		AssertEntry(data[4], ENoteType.HOLD_L, EReactionType.CHARGE, EActionType.HOLD_CHARGE);
		AssertEntry(data[5], ENoteType.HOLD_END_DRAG_DOWN, EReactionType.CHARGE_ATTACK, EActionType.HOLD_CHARGE_DOWN);
		// An index past the end returns null rather than throwing.
		Assert.Null(data[6]);
	}

	[Theory]
	[InlineData(EGameState.DEFENCE_PLAY, EReactionType.DODGE, EActionType.DODGE, EReactionType.CHARGE, EActionType.HOLD_CHARGE, EReactionType.DODGE, EActionType.DODGE)]
	[InlineData(EGameState.ATB_CHARACTER_TURN, EReactionType.BOSS_ATTACK, EActionType.NORMAL_1, EReactionType.CHARGE, EActionType.HOLD_CHARGE, EReactionType.BOSS_CHARGE_ATTACK, EActionType.HOLD_CHARGE_FRONT)]
	[InlineData(EGameState.ESCAPE_PLAY, EReactionType.DASH, EActionType.RUN_DASH, EReactionType.DASH, EActionType.RUN_DASH, EReactionType.DASH, EActionType.RUN_DASH)]
	public void GameStateSetsTapHoldAndHoldEndReactions(EGameState state, EReactionType tap, EActionType tapAction,
		EReactionType hold, EActionType holdAction, EReactionType holdEnd, EActionType holdEndAction) {
		// In escape play, taps, holds and hold ends all become DASH with RUN_DASH.
		ReactionData data = Build(state, ENoteType.NORMAL, ENoteType.HOLD_R, ENoteType.HOLD_END_DRAG_MID, ENoteType.NONE);

		AssertEntry(data[0], ENoteType.NORMAL, tap, tapAction);
		AssertEntry(data[1], ENoteType.HOLD_R, hold, holdAction);
		AssertEntry(data[2], ENoteType.HOLD_END_DRAG_MID, holdEnd, holdEndAction);
		AssertEntry(data[3], ENoteType.NONE, EReactionType.NONE, EActionType.MAX);
	}
}
