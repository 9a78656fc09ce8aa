/*
 * Covers the information presents, backup restore, data sending, settings kept over a restart, and
 * the migration of an old save. Each test reaches a state by restarting or starting a game against
 * the server fixture, then compares the screen, Main's fields and SaveData. TestGame.Start reloads
 * the existing save, while TestGame.Home begins a fresh game. That is how the restart tests check
 * persistence, and how the restore test acts as a second phone. Restore chains the whole backup
 * dialog into one call and returns the screen after its last confirmation.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using Xunit;

// Information and its presents, settings, backup and data sending, and the save data across restarts and versions.
[Collection("game")]
public class InformationSettingsSaveDataTests
{
	readonly ServerFixture server;
	public InformationSettingsSaveDataTests(ServerFixture server) { this.server = server; }

	/// <summary>A new game saved at 6月2週 and started again: past the tutorial, the start gives the team its ID.</summary>
	static Shell StartPastTheTutorial(ServerFixture server)
	{
		// ScheduleIndex 9 is set in the restart callback, so the save already holds it when the
		// game starts.
		return TestGame.Restart(server.Url, () => Main._team.ScheduleIndex = 9);
	}

	/// <summary>
	/// recieveBtn is spelled as in Main.
	/// </summary>
	static GameObject ReceiveButton() { return ((Main)Shell.Find("Main")).recieveBtn; }

	/// <summary>
	/// Only item objects active in the hierarchy count as lying on the ground.
	/// </summary>
	static int ItemsOnTheGround() { return Engine.AllComponents().OfType<ItemManager>().Count(i => i.gameObject.activeInHierarchy); }

	[Fact]
	public void ADiamondPresentIsReceivedOnceAndStaysReceivedAfterARestart()
	{
		Shell shell = StartPastTheTutorial(server);
		Assert.NotEqual(string.Empty, Main._team.TeamID);
		Assert.Contains("infoDetailTitleTxt: ダイヤのプレゼント", shell.Run("Main.tap_Info", "click SetInformation#2.btn"));
		int dia = Main._itemData.Dia;
		// Receives the present, closes the detail and reopens it to see the updated state.
		string screen = shell.Run("Main.tap_RecieveBtn", "Main.closeInfoDetail", "click SetInformation#2.btn");
		Assert.Equal(dia + 50, Main._itemData.Dia);
		Assert.Contains("diaTxt: " + (dia + 50), screen);
		Assert.Contains("受け取り済み", screen);
		Assert.False(ReceiveButton().activeSelf);

		// Start reloads the save without changes, so the present's received state has to come from
		// storage.
		shell = TestGame.Start(server.Url);
		screen = shell.Run("Main.tap_Info", "click SetInformation#2.btn");
		Assert.Contains("受け取り済み", screen);
		Assert.False(ReceiveButton().activeSelf);
		Assert.Equal(dia + 50, Main._itemData.Dia);
	}

	static string Restore(Shell shell, string code)
	{
		// The code is typed and committed with changeBackupCode before the restore runs; the final
		// confirmation returns the result message.
		return shell.Run("Setting.settingWindow", "Setting.tap_Backup", "click ComfirmWindow.rightBtn",
			"input Setting.backupCodeTxt " + code, "Setting.changeBackupCode", "Setting.tap_exeBackup", "click ComfirmWindow.rightBtn");
	}

	[Fact]
	public void ASentTeamIsRestoredOnAnotherPhoneByItsCodeAndWrongCodesGiveTheirErrors()
	{
		Shell shell = StartPastTheTutorial(server);
		string teamID = Main._team.TeamID;
		shell.Run("Setting.settingWindow", "input Setting.teamNameTxt 青葉", "Setting.changeTeamName", "Setting.closeWindow", "Main.tap_DetaSendBtn");
		Assert.Contains("messageTxt: データを送信しました。", shell.Run("click ComfirmWindow.rightBtn"));
		// The backup code for the sent team is read back from the server's getTeam.php response.
		int code = JsonDocument.Parse(server.Post("getTeam.php", "teamID", teamID)).RootElement.GetProperty("BackupCode").GetInt32();

		// A fresh game with an empty TeamID stands for the other phone.
		shell = TestGame.Home(server.Url);
		Assert.Contains("（エラー110）", Restore(shell, "abc"));
		Assert.Contains("（エラー110）", Restore(shell, "1000"));
		Assert.Contains("（エラー112）", Restore(shell, "999999"));
		// The three failed restores leave the fresh game's TeamID empty.
		Assert.Equal(string.Empty, Main._team.TeamID);
		Assert.Contains("復元が完了しました。", Restore(shell, code.ToString()));
		string screen = shell.Run("click ComfirmWindow.rightBtn");
		Assert.Contains("schoolNameTxt: 青葉高校", screen);
		Assert.Contains("weekTxt: 6月2週", screen);
		Assert.Equal(teamID, SaveData.GetClass<Team>("team", null).TeamID);
	}

	[Fact]
	public void WhatWasSavedBeforeARestartIsThereAfterIt()
	{
		Shell shell = TestGame.Home(server.Url);
		Assert.Contains("schoolNameTxt: 青葉高校", shell.Run("Setting.settingWindow", "input Setting.teamNameTxt 青葉", "Setting.changeTeamName"));
		shell.Run("Setting.changeTeamColor 2", "input Setting.bgmSldr 0.3", "Setting.changeBgm", "Setting.closeWindow", "Main.CreateNewItem");
		int items = ItemsOnTheGround();
		// The Once values of the events are captured so the restart can be shown to keep them.
		List<int> once = Main._eventData.Select(e => e.Once).ToList();

		shell = TestGame.Start(server.Url);
		string screen = shell.Run("Setting.settingWindow");
		Assert.Contains("schoolNameTxt: 青葉高校", screen);
		Assert.Contains("weekTxt: 4月2週", screen);
		// No message window appears on the reloaded home screen.
		Assert.DoesNotContain("message: ", screen);
		Assert.Equal(2, Main._team.ColorType);
		Assert.Equal(items, ItemsOnTheGround());
		Assert.Equal(once, Main._eventData.Select(e => e.Once));
		Assert.Equal(0.3f, ((Setting)Shell.Find("Setting")).bgmSldr.value);
	}

	[Fact]
	public void ASaveOfDataVersion1IsBroughtToVersion10RepairedAndTheGamePlaysOn()
	{
		// data version 1 saved events up to No.45, items up to 130 (the 14th not yet the 登録チケット), no rank point and no pro team;
		// this save also has a practice time that is no number and player numbers from 2
		Shell shell = TestGame.Restart(server.Url, () => {
			// Events 46 to 53 are cut; the upgrade must bring the list back to 0..53, which is 54
			// events.
			SaveData.SetList("event", Main._eventData.Where(e => e.EventNo <= 45).ToList());
			Main._itemData.Item.RemoveAll(i => int.Parse(i.Id) > 130);
			Main._itemData.Item[13].Name = "ドラフトチケット";
			Main._team.RankPoint = 0;
			Main._team.PracticeTime = "abc";
			// Sequences 1..24 become 2..25; the repair must renumber them to 1..24.
			Main._team.Players.ForEach(p => p.Sequence++);
			SaveData.Remove("proTeam");
			// Marking the save as version 1 makes the restart run every upgrade step up to version
			// 10.
			PlayerPrefs.SetInt("dataVersion", 1);
		});
		Assert.Equal(10, PlayerPrefs.GetInt("dataVersion", 0));
		Assert.Equal(Enumerable.Range(0, 54), Main._eventData.Select(e => e.EventNo));
		Assert.Equal(new[] { "登録チケット", "野手専念のススメ", "みなみの湯入浴券", "デイリーチケット" }, Main._itemData.Item.Skip(13).Select(i => i.Name));
		Assert.Equal(55, Main._team.RankPoint);
		Assert.True(SaveData.ContainsKey("proTeam"));
		Assert.True(long.TryParse(SaveData.GetClass<Team>("team", null).PracticeTime, out _));
		Assert.Equal(Enumerable.Range(1, 24), Main._team.Players.Select(p => p.Sequence));
		Assert.Contains("weekTxt: 4月2週", Shell.Screen());
		// Opening practice after the migration shows that the repaired save still plays.
		Assert.Contains("groundLevelTxt: Lv: 1", shell.Run("Main.tap_Practice"));
	}
}
