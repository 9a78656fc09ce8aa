/*
 * Each test drives the game through a Shell with text commands and checks three things: the screen
 * text, the live state on Main and what SaveData holds afterwards. Most tests restart a saved game
 * against the server fixture, with a callback that edits the state before the restart.
 * HomeWithDrinks builds the starting state for the two item tests. The purchase test turns on paid
 * purchases and redirects Debug output for a single command, and puts both back in a finally block
 * so later tests in the "game" collection start unpaid and unlogged.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

// The facilities, the shop and the diamond purchase: items used on a player, bought with coins, diamonds paid for.
[Collection("game")]
public class FacilityShopTests
{
	readonly ServerFixture server;
	public FacilityShopTests(ServerFixture server) { this.server = server; }

	/// <summary>Two sports drinks and a tired first player (and what more changes), saved before the game starts again.</summary>
	Shell HomeWithDrinks(System.Action more = null)
	{
		// The optional extra changes run after the drinks and the tired player are set, so they
		// can override either.
		return TestGame.Restart(server.Url, () => {
			Main._itemData.Item[0].Num = 2;
			Main._team.Players[0].Life = 0;
			more?.Invoke();
		});
	}

	[Fact]
	public void ADrinkOnOnePlayerRaisesHisLifeAndLowersTheCount()
	{
		Shell shell = HomeWithDrinks();
		// Opens the facility, picks the first item, confirms, and picks the first player; the
		// confirmation on the next line applies the drink.
		shell.Run("Main.tap_Facility", "click ConsumeItem#1.btn", "click ComfirmWindow.rightBtn", "click ItemPlayer#1.btn");
		string screen = shell.Run("click ComfirmWindow.rightBtn");
		Assert.Contains("の体力が回復しました。", screen);
		Assert.Contains("selectItemNumTxt: 残りx1", screen);
		// The first player started at life 0, so one drink takes him from 0 to 15.
		Assert.Contains("lifeTxt: 15/", screen);
		// The assertions after the quit read SaveData rather than Main, so they check what was
		// stored.
		TestGame.Quit();
		Assert.Equal(1, SaveData.GetClass<Point>("point", null).Item[0].Num);
		Team team = SaveData.GetClass<Team>("team", null);
		Assert.Equal(15f, team.Players[0].Life);
		// The second player was not chosen and stays at his maximum, so only the chosen player is
		// healed.
		Assert.Equal(team.Players[1].MaxLife, team.Players[1].Life);
	}

	[Fact]
	public void WhileAMatchIsSuspendedNoItemIsUsed()
	{
		// A saved "changePlayerLog" entry is what marks a match as suspended here.
		Shell shell = HomeWithDrinks(() => SaveData.SetList("changePlayerLog", new List<Team> { new Team(Main._team) }));
		shell.Run("Main.tap_Facility", "click ConsumeItem#1.btn");
		Assert.Contains("現在、試合を中断しています。", Shell.Screen());
		// Confirming the notice must not go on to the item screen, so no item-name field appears.
		Assert.DoesNotContain("selectItemNameTxt", shell.Run("click ComfirmWindow.rightBtn"));
		Assert.Equal(2, Main._itemData.Item[0].Num);
		Assert.Equal(0f, Main._team.Players[0].Life);
	}

	[Fact]
	public void BuyingWithCoinsLowersThemByThePriceAndTooFewCoinsBuyNothing()
	{
		Shell shell = TestGame.Restart(server.Url, () => Main._itemData.Coin = 300);
		Assert.Equal(300u, Main._coin.Value);
		shell.Run("Main.tap_Shop", "click ConsumeItem#1.btn", "click ComfirmWindow.rightBtn");
		// The first item costs 100: 300 coins become 200, and the saved Coin matches.
		Assert.Equal(200u, Main._coin.Value);
		Assert.Equal(1, Main._itemData.Item[0].Num);
		Assert.Equal(200, SaveData.GetClass<Point>("point", null).Coin);

		// Item #16 on screen is Item[15] in the list, which is zero-based.
		string screen = shell.Run("click ConsumeItem#16.btn");
		Assert.Contains("titleTxt: みなみの湯入浴券", screen);
		Assert.Contains("Pが足りません。", screen);
		shell.Run("click ComfirmWindow.rightBtn");
		Assert.Equal(200u, Main._coin.Value);
		Assert.Equal(0, Main._itemData.Item[15].Num);
	}

	[Fact]
	public void AnUnpaidPurchaseAddsNoDiamondsAndAPaidOneAddsThePack()
	{
		Shell shell = TestGame.Home(server.Url);
		uint dia = Main._dia.Value;
		// Purchases are not paid by default, so this one fails and the diamond count is unchanged.
		string screen = shell.Run("Main.tap_DiaBtn", "Purchaser.BuyConsumable 0");
		Assert.Contains("何らかの原因で課金が完了しませんでした。", screen);
		Assert.Equal(dia, Main._dia.Value);
		shell.Run("click ComfirmWindow.rightBtn");

		StringWriter log = new StringWriter();
		UnityPurchasing.PayForTests(true);
		try {
			Debug.writer = log;
			screen = shell.Run("Purchaser.BuyConsumable 0");
		} finally {
			UnityPurchasing.PayForTests(false);
			Debug.writer = null;
		}
		// The paid pack 0 adds 120 diamonds and counts one purchase in Iap1Num.
		Assert.Equal(dia + 120, Main._dia.Value);
		Assert.Equal(1, Main._itemData.Iap1Num);
		Assert.Contains("diaNumTxt0: x60", screen);
		Assert.Equal((int)dia + 120, SaveData.GetClass<Point>("point", null).Dia);
		Assert.Contains("receiptIns Success", log.ToString());
	}
}
