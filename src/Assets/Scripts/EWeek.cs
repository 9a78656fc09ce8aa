// デイリーチャレンジのトーナメント表を決める週（Main._week の値）
public static class EWeek {
	public const uint Monday = 1;
	public const uint Tuesday = 2;
	public const uint Wednesday = 3;
	public const uint Friday = 4;
}
