// ゲームのWebサーバーと時刻サーバーの代わり（stand-in of the game's web server and time server）。
// サーバーが覚えていること：チーム、対人戦チーム、受け取り済みお知らせ、試合ログ、レシート。
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Encodings.Web;
using System.Text.Json;

// insertTeam / updateTeam で送られたチーム（id ごと）
public class TeamRecord {
	public string TeamID;
	public int BackupCode;		// 復元コード（1001 から順に）
	public string Name;
	public int Dia, TotalRank, Compensation, UseDiaNum;
	public string Team, Item, ProTeam;	// ゲームが送った JSON のまま
	public int Migration;
	public int OldFlg;			// 運営が立てるフラグ（データファイルでのみ変わる）
	public int TotalLogin;		// 通算ログイン実装前のログイン日数（データファイルでのみ変わる）
	public string UserID;
}

// insertProTeam / updateProTeam で登録された対人戦チーム（teamID ごと）
public class ProRecord {
	public string TeamID, UserID, TeamName, TeamIni, ShortName;
	public int TeamRank, WeeklyWin, WeeklyLose, WeeklyPoint, WeeklyRanking;
	public string TeamData;		// ゲームが送った ProTeam の JSON のまま
}

public class GameLogRecord {
	public string TeamID, GameLog, GameOrder, Time;
}

public class ReceiptRecord {
	public string TeamID, Store, TransactionID, Payload, Time;
}

public class ServerState {
	public List<TeamRecord> Teams = new List<TeamRecord>();
	public List<ProRecord> ProTeams = new List<ProRecord>();
	public List<int> ReceivedInfo = new List<int>();
	public List<GameLogRecord> GameLogs = new List<GameLogRecord>();
	public List<ReceiptRecord> Receipts = new List<ReceiptRecord>();

	public static readonly JsonSerializerOptions Options = new JsonSerializerOptions {
		IncludeFields = true,
		Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
	};

	public TeamRecord FindTeam(string teamID) {
		return Teams.Find(t => t.TeamID == teamID);
	}

	public TeamRecord FindTeam(int backupCode) {
		return Teams.Find(t => t.BackupCode == backupCode);
	}

	public TeamRecord FindOrAddTeam(string teamID) {
		TeamRecord team = FindTeam(teamID);
		if (team == null) {
			team = new TeamRecord { TeamID = teamID, BackupCode = 1001 + Teams.Count };
			Teams.Add(team);
		}
		return team;
	}

	public ProRecord FindOrAddProTeam(string teamID) {
		ProRecord pro = ProTeams.Find(p => p.TeamID == teamID);
		if (pro == null) {
			pro = new ProRecord { TeamID = teamID };
			ProTeams.Add(pro);
		}
		return pro;
	}

	// データファイル（2つ目の引数）があれば読む
	public static ServerState Load(string path) {
		if (path == null || !File.Exists(path))
			return new ServerState();
		return JsonSerializer.Deserialize<ServerState>(File.ReadAllText(path), Options) ?? new ServerState();
	}

	public void Save(string path) {
		if (path != null)
			File.WriteAllText(path, JsonSerializer.Serialize(this, Options));
	}

	public static string Now() {
		return DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
	}
}
