using System;
using UnityEngine;
using Xunit;

// Items on the ground: kept across a restart, tapped to raise the ground state.
[Collection("game")]
public class GroundItemTests
{
	readonly ServerFixture server;
	public GroundItemTests(ServerFixture server) { this.server = server; }

	[Fact]
	public void TappingAnItemRaisesTheGroundStateAndLowersTheItemCount()
	{
		TestGame.Home(server.Url);
		// one item left on the ground at the last run; the next one falls a minute from now, after the test
		PlayerPrefs.SetInt("ITM", 1);
		PlayerPrefs.SetString("TIME", DateTime.UtcNow.AddMinutes(1).ToBinary().ToString());
		// Saved before Start so that the restarted game reads ITM and TIME.
		PlayerPrefs.Save();
		Shell shell = TestGame.Start(server.Url);
		// The event window shown at start is tapped away before the item is tapped.
		shell.TapThrough("EventWindow");
		int ground = Main._team.GroundState;
		Assert.Equal(1, Main.currentItem);

		string screen = shell.Run("ItemManager.tap_Item", "Main.tap_Home");
		Assert.Equal(ground + 1, Main._team.GroundState);
		Assert.Contains("groundStateTxt: " + (ground + 1), screen);
		Assert.Equal(0, Main.currentItem);
		Assert.Equal(0, PlayerPrefs.GetInt("ITM", -1));
		Assert.DoesNotContain(Engine.AllComponents(), c => c is ItemManager && c.gameObject.activeInHierarchy);
	}
}
