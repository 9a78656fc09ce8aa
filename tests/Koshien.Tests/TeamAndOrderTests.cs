using System.Linq;
using UnityEngine;
using Xunit;

// The team list and the batting order: sorting the list, swapping by drag and drop, retiring players.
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
		string screen = shell.Run("ScrollView.tap_SortBtn", "ScrollView.tap_SortType 4", "ScrollView.tap_sortFlg 1", "ScrollView.changeSort");
		float[] lives = Main._team.Players.Select(p => p.MaxLife).ToArray();
		Assert.Equal(lives.OrderByDescending(l => l), lives);
		Assert.Contains("sortText: 体力<size=40>(降順)</size>", screen);
		Assert.Contains("nameTxt: " + Main._team.Players[0].Name + "\n", screen);
		shell.Run("ScrollView.tap_SortBtn", "ScrollView.tap_SortType 1", "ScrollView.closeSort");
		Assert.Equal(4, PlayerPrefs.GetInt("sortType"));
		Assert.Equal(lives, Main._team.Players.Select(p => p.MaxLife).ToArray());
	}

	[Fact]
	public void SwappingByDragAndDecidingPutsTheNewOrderIntoTheTeam()
	{
		Shell shell = OpenTeam();
		shell.Run("Main.tap_Order", "drag Seq1/00000 Seq2/00001", "Order.tap_BenchBtn", "drag Seq10/00009 Seq3/00002");
		Assert.Equal(1, TeamData.selectPlayerWithID(Main._team.Players, "00000").Sequence);
		string screen = shell.Run("Order.tap_OrderDecide");
		Player first = TeamData.selectPlayerWithID(Main._team.Players, "00000");
		Player second = TeamData.selectPlayerWithID(Main._team.Players, "00001");
		Player bench = TeamData.selectPlayerWithID(Main._team.Players, "00009");
		Assert.Equal((2, 1, 3), (first.Sequence, second.Sequence, bench.Sequence));
		Assert.Equal(3, bench.Posistion);
		Assert.Equal(10, TeamData.selectPlayerWithID(Main._team.Players, "00002").Sequence);
		Assert.Contains("battingOrderTxt: 1\nnameTxt: " + second.Name + "\npositionTxt: 捕", screen);
	}

	[Fact]
	public void RetiringRemovesOnlyMarkedPlayersAndNoneMarkedOnlyShowsTheMessage()
	{
		Shell shell = OpenTeam();
		int tickets = Main._itemData.Item[10].Num;
		shell.Run("Main.tap_Order", "Order.tap_retireBtn", "click ComfirmWindow.rightBtn");
		Assert.Contains("messageTxt: 引退させる選手を選択してください。", shell.Run("Order.tap_ExeRetire"));
		Assert.Contains("memberName23: " + TeamData.selectPlayerWithID(Main._team.Players, "00023").Name, shell.Run("click ComfirmWindow.rightBtn"));
		Assert.Equal(tickets, Main._itemData.Item[10].Num);
		shell.Run("Order.selectedPlayerName Seq20/00019", "Order.selectedPlayerName Seq21/00020", "Order.tap_ExeRetire");
		string screen = shell.Run("click ComfirmWindow.rightBtn");
		Assert.Contains("messageTxt: 選手が引退しました。 / スカウトチケットを2枚獲得しました。", screen);
		shell.Run("click ComfirmWindow.rightBtn", "Order.tap_OrderDecide");
		Assert.Equal(22, Main._team.Players.Count);
		Assert.Equal(tickets + 2, Main._itemData.Item[10].Num);
		Assert.DoesNotContain(Main._team.Players, p => p.Id == "00019" || p.Id == "00020");
	}
}
