/*
 * Tests scouting and the entry of graduates into the pro team, starting from saves edited to fit a
 * given week. StartAfterTutorial edits Main._team in the restart callback and then taps through
 * the opening events. StartAtTheEntry builds on it, moving every third-year player into
 * RetirePlayers and marking the first two graduates as drafted. It also takes a second callback
 * for pro-team changes. The assertions compare the live state on Main with SaveData to show that
 * each change was also stored.
 */
using System;
using System.Linq;
using Xunit;

// Scouting (Scout), and registering the graduates to the pro team (EntryProTeam) after the draft.
[Collection("game")]
public class ScoutingAndDraftTests
{
	readonly ServerFixture server;
	public ScoutingAndDraftTests(ServerFixture server) { this.server = server; }

	/// <summary>Plays the tutorial, changes the saved team as the weeks would have, and starts the game again.</summary>
	Shell StartAfterTutorial(Action<Team> prepare)
	{
		// prepare edits the live team before the save that the restart loads.
		Shell shell = TestGame.Restart(server.Url, () => prepare(Main._team));
		shell.TapThrough("EventWindow");
		return shell;
	}

	[Fact]
	public void TheFreeSearchAddsOneCandidateAndWithNoTicketLeftTheSearchIsRefused()
	{
		Shell shell = StartAfterTutorial(team => { team.ScheduleIndex = 4; team.EventEnd = 0; });// 5月1週
		string screen = shell.Run("Scout.tap_scoutBtn", "Scout.tap_Search", "click ComfirmWindow.rightBtn", "Scout.choiceType 1", "Scout.searchPlayer");
		Assert.Contains("scoutNumTxt: 1/7人", screen);
		Assert.Contains("costTxt: チケット1枚必要", screen);
		Assert.Equal(1, Main._team.ScoutNum);
		// The saved candidate and the live candidate must be the same single player.
		Assert.Equal(SaveData.GetClass<Team>("team", null).ScoutPlayers.Single().Name, Main._team.ScoutPlayers.Single().Name);

		screen = shell.Run("Scout.tap_Search");
		Assert.Contains("messageTxt: スカウトチケットが足りません。", screen);
		shell.Run("click ComfirmWindow.rightBtn");
		Assert.Single(Main._team.ScoutPlayers);
		Assert.Equal(1, Main._team.ScoutNum);
		// Item[10] is the ticket count the search spends; it stays at 0 after the refusal.
		Assert.Equal(0, Main._itemData.Item[10].Num);
	}

	/// <summary>3月1週, after the summer retirement and the draft: the graduates to register, the first two drafted.</summary>
	Shell StartAtTheEntry(Action changeProTeam)
	{
		return StartAfterTutorial(team => {
			// Graduates are copied before they are removed, and both steps use the same year test,
			// so no player is lost or duplicated.
			team.RetirePlayers.AddRange(team.Players.Where(p => team.Year - p.Year >= 3));
			team.Players.RemoveAll(p => team.Year - p.Year >= 3);
			// Only the first two graduates get draft values, 1 and 3; the rest stay undrafted.
			team.RetirePlayers[0].Draft = 1;
			team.RetirePlayers[1].Draft = 3;
			team.ScheduleIndex = 44;
			team.EventEnd = 0;
			// The pro-team changes run inside the team callback, so they are in place before the
			// save.
			changeProTeam();
		});
	}

	[Fact]
	public void KeepingOneDraftedGraduatePutsHimInTheProTeamAndTheDroppedOneGivesATicket()
	{
		Shell shell = StartAtTheEntry(() => { });
		string kept = Main._team.RetirePlayers[0].Name;
		string screen = Shell.Screen();
		Assert.Contains("numText: 2 / 17", screen);
		Assert.Contains("selectNameTxt: " + kept + "をチームに登録", screen);

		screen = shell.Run("EntryProTeam.selectedPlayerName 2", "EntryProTeam.tap_UseDiaBtn");// undrafted, no diamonds
		Assert.Contains("messageTxt: ダイヤが足りません。 / 選手を登録するにはダイヤが150個必要です。", screen);
		// Drops the second drafted graduate with the No button and confirms, leaving only the
		// first to register.
		shell.Run("click ComfirmWindow.rightBtn", "EntryProTeam.selectedPlayerName 1", "EntryProTeam.tap_NoBtn", "click ComfirmWindow.rightBtn");
		screen = shell.Run("EntryProTeam.decideEntry", "click ComfirmWindow.rightBtn");
		Assert.Contains("messageTxt: 選手を登録しました。 / スカウトチケットを1枚獲得しました。", screen);
		shell.Run("click ComfirmWindow.rightBtn");

		Assert.Equal(kept, Main._proTeam.ProPlayers.Single().Name);
		Assert.Equal(kept, SaveData.GetClass<ProTeam>("proTeam", null).ProPlayers.Single().Name);
		// After the entry no graduates remain in the saved team.
		Assert.Empty(SaveData.GetClass<Team>("team", null).RetirePlayers);
		Assert.Equal(1, SaveData.GetClass<Point>("point", null).Item[10].Num);
		Assert.Equal(0, Main._itemData.Dia);
	}

	[Fact]
	public void BackFromThePreviousProTeamsOrderTheButtonsChangeTheGraduateShown()
	{
		Shell shell = StartAtTheEntry(() => {// one graduate of an earlier year already registered
			// A clone of a current player, given a new Id and sequence 1, stands in for a graduate
			// of an earlier year.
			Player earlier = (Player)Main._team.Players[0].Clone();
			earlier.Id = "pro01";
			earlier.Sequence = 1;
			Main._proTeam.ProPlayers.Add(earlier);
			// The pro team is saved explicitly so the restart loads the added player.
			SaveData.SetClass("proTeam", Main._proTeam);
		});
		string shown = Main._team.RetirePlayers[0].Name;
		// Opens the pro team's order from the entry screen and decides it, returning to the entry
		// screen.
		Assert.Contains("selectNameTxt: " + shown + "をチームに登録", shell.Run("EntryProTeam.selectedPlayerName 1", "EntryProTeam.tap_OrderBtn", "Order.tap_OrderDecide"));
		Assert.Contains("messageTxt: " + shown + "を登録選手から外します。", shell.Run("EntryProTeam.tap_NoBtn"));
	}
}
