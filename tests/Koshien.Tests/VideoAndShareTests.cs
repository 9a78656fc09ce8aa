/*
 * Checks three home-screen actions on fresh games. The movie reward adds 300 coins that survive
 * Quit, and the share button writes image.png under the persistent data path and prints that path.
 * Event 48, added before a restart, opens the store link and sets the review pref.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

// The video rewards and sharing a screenshot: the home video through AdMobManager, the share sheet, the review event.
[Collection("game")]
public class VideoAndShareTests
{
	readonly ServerFixture server;
	public VideoAndShareTests(ServerFixture server) { this.server = server; }

	/// <summary>Runs a line and returns what it printed to the console (the share sheet, an opened URL).</summary>
	static string Printed(Shell shell, string line)
	{
		// Console.Out is swapped for a StringWriter only around the one line and put back in
		// finally, so a throwing line still restores the console.
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try {
			shell.Run(line);
		} finally {
			Console.SetOut(console);
		}
		return printed.ToString();
	}

	[Fact]
	public void TheHomeVideoWatchedToItsEndGives300CoinsAndSavesThem()
	{
		Shell shell = TestGame.Home(server.Url);
		uint coin = Main._coin.Value;
		Assert.Contains("messageTxt: 動画視聴ボーナスの300Pを受け取りました。", shell.Run("Main.startMovie"));
		string screen = shell.Run("click ComfirmWindow.rightBtn");
		Assert.Equal(coin + 300, Main._coin.Value);
		Assert.Contains("coinTxt: " + (coin + 300), screen);
		// Quit resets every static and reloads the prefs but keeps the saved files, so reading the
		// saved point afterwards shows the coins were written, not only held in Main._coin.
		TestGame.Quit();
		Assert.Equal((int)coin + 300, SaveData.GetClass<Point>("point", null).Coin);
	}

	[Fact]
	public void ShareWritesTheScreenshotAndHandsItsPathToTheShareSheet()
	{
		Shell shell = TestGame.Home(server.Url);
		string image = Path.Combine(Application.persistentDataPath, "image.png");
		string printed = Printed(shell, "Main.tap_ShareBtn");
		Assert.True(File.Exists(image));
		Assert.Contains("share: #私を甲子園につれてって ", printed);
		Assert.Contains(Application.persistentDataPath + "/image.png", printed);
	}

	[Fact]
	public void TheReviewEventRemembersAReviewSoTheGameAsksNoMore()
	{
		Shell shell = TestGame.Restart(server.Url, () => {
			Main._team.Events.Add(Main._eventData.Find(e => e.EventNo == 48));
			Main._team.EventEnd = 0;
		});
		Assert.Contains("messageTxt: レビューしてくれませんか？", shell.TapThrough("EventWindow"));
		Assert.Contains("open: market://details?id=net.selterix.koshien", Printed(shell, "click ComfirmWindow.rightBtn"));
		Assert.Equal(1, PlayerPrefs.GetInt("review", 0));
	}
}
