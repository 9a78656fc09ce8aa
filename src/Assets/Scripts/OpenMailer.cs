/*
 * Opens the device's mail client with a prefilled support subject and body; the body carries the
 * device, OS, team number, app version and language.
 */
using UnityEngine;

public class OpenMailer : MonoBehaviour
{
	const string MAIL_ADRESS = "support@mailer.example";
	const string NEW_LINE_STRING = "\n";
	const string CAUTION_STATEMENT = "---------以下の内容はそのままで---------\n";

	public static void openMailer()
	{
		string title = "「私を甲子園に連れてって」問い合わせ";
		string deviceInfo = SystemInfo.deviceModel;

		string body = "\n\n---------以下の内容はそのままで---------\n\n";
		body += "Device    : " + deviceInfo + "\n";
		body += "OS        : " + SystemInfo.operatingSystem + "\n";
		// Main._team must be set before this runs.
		body += "NO        : " + Main._team.TeamID + "\n";
		body += "Ver       : " + Application.version + "\n";
		body += "Language  : " + Application.systemLanguage.ToString() + "\n";
		body += "※ご注意※ ドメイン拒否等で返信できないことが多々あります。設定を見直して頂くか、極力docomo,softbank,auのアドレスは使わないで下さい。\n";
		
		// Percent-encoding keeps newlines, spaces and non-ASCII text intact inside the mailto URL.
		body = System.Uri.EscapeDataString(body);
		title = System.Uri.EscapeDataString(title);
		
		Application.OpenURL("mailto:support@mailer.example?subject=" + title + "&body=" + body);
	}
}
