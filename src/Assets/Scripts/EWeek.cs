// デイリーチャレンジのトーナメント表を決める週（Main._week の値）
public static class EWeek {
	public const uint First = 1;
	public const uint Second = 2;
	public const uint Third = 3;
	public const uint Fourth = 4;
}
