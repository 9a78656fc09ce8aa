/*
 * Starts a new game on an empty data folder twice. With the server fixture's URL it taps through
 * the tutorial's event windows and checks the home screen and a 24-player team. With a null server
 * only the network error shows.
 */
using System.Linq;
using Xunit;

// The start: a new user's first boot through the tutorial to the home screen, and no network.
[Collection("game")]
public class StartTests
{
	readonly ServerFixture server;
	public StartTests(ServerFixture server) { this.server = server; }

	[Fact]
	public void NewGameRunsTheTutorialToTheHomeScreen()
	{
		TestGame.NewDataFolder();
		Shell shell = TestGame.Start(server.Url);
		Assert.Contains("message: あの…", Shell.Screen());
		Assert.Equal("handNothing", ((EventWindow)Shell.Find("EventWindow")).handImg.sprite.name);
		// TapThrough taps until no active EventWindow is left, at most 100 times, and returns the
		// screen text.
		string screen = shell.TapThrough("EventWindow");
		Assert.Contains("schoolNameTxt: 栄光高校", screen);
		Assert.Contains("weekTxt: 4月2週", screen);
		Assert.Contains("yearTxt: 就任1年目", screen);
		Assert.Contains("teamRankTxt: ふつう", screen);
		Assert.Contains("coinTxt: 0", screen);
		Assert.Contains("diaTxt: 0", screen);
		Assert.Equal(24, Main._team.Players.Count);
		Assert.DoesNotContain("error_netTxt", screen);
	}

	[Fact]
	public void WithoutNetworkTheGameShowsItsErrorAndNotTheHomeScreen()
	{
		TestGame.NewDataFolder();
		TestGame.Start(null);
		string screen = Shell.Screen();
		Assert.Contains("error_netTxt", screen);
		Assert.DoesNotContain("schoolNameTxt", screen);
	}
}
