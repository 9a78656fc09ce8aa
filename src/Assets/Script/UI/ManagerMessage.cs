// マネージャーのセリフ1つ
public class ManagerMessage {
	public string message;
	// 表情（0:ふつう、1:うれしい、2:かなしい、3:おこる）
	public int faceType;
	// 顔の横の記号（0:なし、1:汗、2:ハート、3:怒り）
	public int subType;
	// 1:口を動かさない
	public int say;
	// 手（0:なし、1:ボード、2:メガホン）
	public int handType;

	/// <summary>
	/// Only the line and the face are required; the side sign, mouth and hand default to 0.
	/// </summary>
	public ManagerMessage(string message, int faceType, int subType = 0, int say = 0, int handType = 0) {
		this.message = message;
		this.faceType = faceType;
		this.subType = subType;
		this.say = say;
		this.handType = handType;
	}
}
