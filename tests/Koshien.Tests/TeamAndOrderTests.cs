using System.Linq;
using UnityEngine;
using Xunit;

// The team list and the batting order: sorting the list, swapping by drag and drop, retiring players (also from the pro team).
[Collection("game")]
public class TeamAndOrderTests
{
	readonly ServerFixture server;
	public TeamAndOrderTests(ServerFixture server) { this.server = server; }

	/// <summary>A new game at the home screen with the team list open (its tutorial read).</summary>
	Shell OpenTeam()
	{
		Shell shell = TestGame.Home(server.Url);
		shell.Run("Main.tap_Team");
		shell.TapThrough("EventWindow");
		return shell;
	}

	[Fact]
	public void SortingByAStatusReordersTheListAndKeepsTheChoice()
	{
		Shell shell = OpenTeam();
		// Sort type 4 is stamina (体力), and flag 1 means descending.
		string screen = shell.Run("ScrollView.tap_SortBtn", "ScrollView.tap_SortType 4", "ScrollView.tap_sortFlg 1", "ScrollView.changeSort");
		float[] lives = Main._team.Players.Select(p => p.MaxLife).ToArray();
		Assert.Equal(lives.OrderByDescending(l => l), lives);
		Assert.Contains("sortText: 体力<size=40>(降順)</size>", screen);
		Assert.Contains("nameTxt: " + Main._team.Players[0].Name + "\n", screen);
		// Picking another type and closing without changeSort keeps type 4 and the order.
		shell.Run("ScrollView.tap_SortBtn", "ScrollView.tap_SortType 1", "ScrollView.closeSort");
		Assert.Equal(4, PlayerPrefs.GetInt("sortType"));
		Assert.Equal(lives, Main._team.Players.Select(p => p.MaxLife).ToArray());

		// sorted the other way, an injured player takes the first row: its practice button does nothing
		Main._team.Players.Last().State = 3;
		shell.Run("ScrollView.tap_SortBtn", "ScrollView.tap_SortType 4", "ScrollView.tap_sortFlg 0", "ScrollView.changeSort");
		Assert.DoesNotContain("の強化ステータスの変更", shell.Run("click MemberStatusPnl#1.practiceBtn"));
	}

	[Fact]
	public void SwappingByDragAndDecidingPutsTheNewOrderIntoTheTeam()
	{
		Shell shell = OpenTeam();
		// Starters 1 and 2 swap, then bench player 10 swaps with starter 3.
		shell.Run("Main.tap_Order", "drag Seq1/00000 Seq2/00001", "Order.tap_BenchBtn", "drag Seq10/00009 Seq3/00002");
		// Until the order is decided, the team keeps its old sequences.
		Assert.Equal(1, TeamData.selectPlayerWithID(Main._team.Players, "00000").Sequence);
		string screen = shell.Run("Order.tap_OrderDecide");
		Player first = TeamData.selectPlayerWithID(Main._team.Players, "00000");
		Player second = TeamData.selectPlayerWithID(Main._team.Players, "00001");
		Player bench = TeamData.selectPlayerWithID(Main._team.Players, "00009");
		Assert.Equal((2, 1, 3), (first.Sequence, second.Sequence, bench.Sequence));
		// The bench player takes over position 3.
		Assert.Equal(3, bench.Posistion);
		Assert.Equal(10, TeamData.selectPlayerWithID(Main._team.Players, "00002").Sequence);
		// Row 1 now shows the second player, as catcher (捕).
		Assert.Contains("battingOrderTxt: 1\nnameTxt: " + second.Name + "\npositionTxt: 捕", screen);
	}

	[Fact]
	public void RetiringRemovesOnlyMarkedPlayersAndNoneMarkedOnlyShowsTheMessage()
	{
		// one player injured; the first starter swapped with the first bench player before the retirement
		Shell shell = OpenTeam();
		Main._team.Players[5].State = 3;
		int tickets = Main._itemData.Item[10].Num;
		shell.Run("Main.tap_Order", "Order.tap_BenchBtn", "drag Seq1/00000 Seq10/00009", "Order.tap_retireBtn", "click ComfirmWindow.rightBtn");
		// With no one marked, only the message shows.
		Assert.Contains("messageTxt: 引退させる選手を選択してください。", shell.Run("Order.tap_ExeRetire"));
		Assert.Contains("memberName23: " + TeamData.selectPlayerWithID(Main._team.Players, "00023").Name, shell.Run("click ComfirmWindow.rightBtn"));
		// Nothing was retired, so no ticket was given.
		Assert.Equal(tickets, Main._itemData.Item[10].Num);
		// The three marked players are 00001 (sequence 2), 00019 and 00020.
		shell.Run("Order.selectedPlayerName Seq2/00001", "Order.selectedPlayerName Seq20/00019", "Order.selectedPlayerName Seq21/00020", "Order.tap_ExeRetire");
		string screen = shell.Run("click ComfirmWindow.rightBtn");
		Assert.Contains("messageTxt: 選手が引退しました。 / スカウトチケットを3枚獲得しました。", screen);
		shell.Run("click ComfirmWindow.rightBtn", "Order.tap_OrderDecide");
		// 24 − 3 = 21 players.
		Assert.Equal(21, Main._team.Players.Count);
		// Each retiree gives one scout ticket.
		Assert.Equal(tickets + 3, Main._itemData.Item[10].Num);
		Assert.DoesNotContain(Main._team.Players, p => p.Id == "00001" || p.Id == "00019" || p.Id == "00020");
		// the swapped-out starter takes the retired starter's place, the others move up, the injury stays
		Assert.Equal(Enumerable.Range(1, 21), Main._team.Players.Select(p => p.Sequence).OrderBy(n => n));
		Assert.Equal(2, TeamData.selectPlayerWithID(Main._team.Players, "00000").Sequence);
		Assert.Equal(3, TeamData.selectPlayerWithID(Main._team.Players, "00005").State);
	}

	[Fact]
	public void ARetirementFromTheProTeamIsSavedBeforeTheOrderIsDecided()
	{
		Shell shell = TestGame.RestartWithProTeam(server.Url, pro => { });
		int tickets = Main._itemData.Item[10].Num;
		shell.Run("Main.tap_Shop", "Main.tap_Versus", "Versus.tap_OrderBtn", "Order.tap_retireBtn", "click ComfirmWindow.rightBtn",
			"Order.selectedPlayerName Seq10/00009", "Order.tap_ExeRetire", "click ComfirmWindow.rightBtn");
		// the app is quit at the order screen
		TestGame.Start(server.Url);
		// One retiree gives one ticket, and the pro team goes from ten players to nine.
		Assert.Equal(tickets + 1, Main._itemData.Item[10].Num);
		Assert.Equal(9, Main._proTeam.ProPlayers.Count);
		Assert.DoesNotContain(Main._proTeam.ProPlayers, p => p.Id == "00009");
	}
}
