using System;

// 時刻サーバー（NICT /cgi-bin/json）の答え
[Serializable]
public class NictTime {
	// UNIX時間（秒）
	public double st;
}
