using System;

// 時刻サーバー（NICT /cgi-bin/json）の答え
[Serializable]
public class hogehogehoge {
	// UNIX時間（秒）
	public double st;
}
