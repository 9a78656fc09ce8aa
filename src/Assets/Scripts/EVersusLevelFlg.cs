// デイリーチャレンジの難しさ（ProTeam.DailyLevel / DailyClear の値）
public enum EVersusLevelFlg {
	Easy = 1,
	Normal = 2,
	Hard = 3,
}
