// Team.TopBot の値
// 0以上は自分のチーム（0:未定、1:先攻、2:後攻）、負はデイリーチャレンジの相手チーム
public static class TopBot {
	public const int Undecided = 0;
	/// <summary>
	/// Negative values mark a daily challenge opponent team; non-negative values are own team.
	/// </summary>
	public const int Middle = -1;
	public const int NameOnly = -2;
}
