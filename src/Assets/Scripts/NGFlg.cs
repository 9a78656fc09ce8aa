// Main._NG の値
public static class NGFlg {
	/// <summary>
	/// The only flag value defined here, compared against Main._NG.
	/// </summary>
	public const uint NG = 1;
}
