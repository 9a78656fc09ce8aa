// メッセージウィンドウの1行
public class Message {
	public string message;
	// 0:ふつう、1:青（よいこと）、2:赤（わるいこと）
	public int messageColor;

	/// <summary>
	/// The colour may be left out; it is then 0.
	/// </summary>
	public Message(string message, int messageColor = 0) {
		this.message = message;
		this.messageColor = messageColor;
	}
}
