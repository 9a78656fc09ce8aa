/*
 * Turns numeric codes from game data into display labels keyed by a category string, and builds
 * the lists of assistant tip messages for match and practice days. getString uses a Japanese table
 * when Main.langStr equals "Japanese" and an English table for any other value, then switches on
 * the category and the code; its Utility case calls getString again for single-position labels.
 * getManagerInfo reads static state on Main (team wins, month, week, year, facilities) when it is
 * called, so its result depends on the current game state. Both methods are static and read no
 * state of their own.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

public class GetString : MonoBehaviour
{
   static Dictionary<string, int> Dic;
    static Dictionary<string, int> Dic2;

    /// <summary>
    /// Returns the label for code num in category type. Categories whose inner switch has a default
    /// always return a label. The rest break out and reach the final string.Empty, so an unknown
    /// category or an out-of-range code gives an empty string, not an error. Both tables use the
    /// same category keys, so callers pass the Japanese key even when the English table is used.
    /// </summary>
    public static string getString(string type, int num)
    {
        // This is an exact string comparison, so any other language value, null included, selects
        // the English table below.
        if (Main.langStr == "Japanese")
        {
            switch (type)
            {
                // Codes 4 through 7 all give the same label here. The English table stops at 4, so
                // codes 5 to 7 give an empty string in English.
                case "評判":
                    switch (num)
                    {
                        case 0:             return "弱小";
                        case 1: return "よわい";
                        case 2:             return "ふつう";
                        case 3:             return "強豪";
                        case 4:             return "名門";
                        case 5:             return "名門";
                        case 6:             return "名門";
                        case 7:             return "名門";
                    }
                    break;
                case "育成方針":
                    switch (num)
                    {
                        case 0:             return "バランスよく";
                        case 1:             return "打ち勝つ野球";
                        case 2:             return "機動力を活かした野球";
                        case 3:             return "守り勝つ野球";
                        case 4: return "投手を軸にした野球";
                    }
                    break;
                case "性格":
                    switch (num)
                    {
                        case 0:             return "ふつう";
                        case 1: return "まじめ";
                        case 2: return "せっかち";
                        case 3:             return "人気者";
                        case 4:             return "努力家";
                        case 5:             return "天才";
                    }
                    break;
                // The default covers 0 and every code outside 1 to 9, so this case never returns
                // an empty string. The Utility case relies on this for the digits it passes in.
                case "守備略":
                    switch (num)
                    {
                        case 1: return "投";
                        case 2: return "捕";
                        case 3:             return "一";
                        case 4:             return "二";
                        case 5:             return "三";
                        case 6:             return "遊";
                        case 7:             return "左";
                        case 8:             return "中";
                        case 9:             return "右";
                        default:return "控";
                    }
                case "守備":
                     switch (num)
                    {
                        case 1: return "ピッチャー";
                        case 2: return "キャッチャー";
                        case 3: return "ファースト";
                        case 4: return "セカンド";
                        case 5: return "サード";
                        case 6: return "ショート";
                        case 7: return "レフト";
                        case 8: return "センター";
                        case 9: return "ライト";
                        default:return "控え";
                    }
                // Builds one label from per-place digits of num read through TeamData.getIntDigit.
                // Places 4, 3, 2 and 1 that equal 1 each append a group label, in that order.
                // Places 2 and 1 holding a value above 1 are read as position codes instead and
                // appended through 守備略. No separator is inserted between the parts.
                case "Utility":
                    // 4桁 1234 1=投手 2=捕手 3=内野 4=外野
                    var sb = new StringBuilder();
                    // 11111 is checked before any digit is read, so it gives the single
                    // all-positions label instead of the joined labels the digits would produce.
                    if (num == 11111)
                    {
                        sb.Append("全部");
                    }
                    else
                    {
                        if (TeamData.getIntDigit(num, 4) == 1)
                        {
                            sb.Append("投");
                        }
                        if (TeamData.getIntDigit(num, 3) == 1)
                        {
                            sb.Append("捕");
                        }
                        if (TeamData.getIntDigit(num, 2) == 1)
                        {
                            sb.Append("内");
                        }
                        if (TeamData.getIntDigit(num, 1) == 1)
                        {
                            sb.Append("外");
                        }
                        // A place equal to 1 was already appended above as a group. Only values of
                        // 2 and up are treated as position codes, so no place adds both kinds of
                        // label.
                        if(TeamData.getIntDigit(num, 2) > 1)
                        {
                            sb.Append(getString("守備略", TeamData.getIntDigit(num, 2)));
                        }
                        if (TeamData.getIntDigit(num, 1) > 1)
                        {
                            sb.Append(getString("守備略", TeamData.getIntDigit(num, 1)));
                        }
                    }
                    // The result can be empty when no place matches, for example when num is 0.
                    return sb.ToString();

                // Batting side and throwing side share one mapping: 0 is right, 1 is left and 2 is
                // both sides. The English letters are R, L and S.
                case "打":
                case "投":
                    switch (num)
                    {
                        case 0:             return "右";
                        case 1: return "左";
                        case 2: return "両";
                    }
                    break;
                // Codes outside 0 to 13 fall back to the same label as code 0.
                case "自主練":
                    switch (num)
                    {
                        case 0:             return "おまかせ";
                        case 1: return "最大\n体力";
                        case 2:             return "打撃";
                        case 3:             return "長打力";
                        case 4:             return "走力";
                        case 5:             return "送球";
                        case 6:             return "守備";
                        case 7:             return "球速";
                        case 8:             return "制球";
                        case 9:             return "変化球";
                        case 10: return "内野";
                        case 11: return "外野";
                        case 12: return "投手";
                        case 13: return "捕手";
                        default:return "おまかせ";
                    }
                // Codes 1 to 9 follow the same position numbering as 守備. Code 0 and any code
                // outside 0 to 9 give the potential label.
                case "スカウト条件":
                     switch (num)
                    {
                        case 0:             return "ポテンシャル";
                        case 1: return "ピッチャー";
                        case 2: return "キャッチャー";
                        case 3: return "ファースト";
                        case 4: return "セカンド";
                        case 5: return "サード";
                        case 6: return "ショート";
                        case 7: return "レフト";
                        case 8: return "センター";
                        case 9: return "ライト";
                        default:return "ポテンシャル";
                    }
                case "練習カテゴリ":
                    switch (num)
                    {
                        case 0:             return "基礎";
                        case 1: return "打撃";
                        case 2:             return "走力";
                        case 3:             return "守備";
                        case 4:             return "投球";
                        case 5:             return "雑用";
                        default:            return string.Empty;
                    }
                // This category and デイリー exist only in the Japanese table. With any other language
                // both reach the final empty string.
                case "一括変更":
                     switch (num)
                    {
                        case 0:             return "全員";
                        case 1: return "1年生";
                        case 2: return "2年生";
                        case 3: return "3年生";
                        case 4: return "投手";
                        case 5: return "内野手";
                        case 6: return "外野手";
                        case 7: return "スタメン";
                        case 8: return "ベンチ";
                        case 9: return "控え";
                        default:            return string.Empty;
                    }
                // There is no default, so codes above 8 return an empty string.
                case "ソート":
                    switch (num)
                    {
                        case 0: return "打順";
                        case 1: return "学年";
                        case 2: return "守備";
                        case 3: return "グループ";
                        case 4: return "体力";
                        case 5: return "性格";
                        case 6: return "球速";
                        case 7: return "打撃";
                        case 8: return "総合力";
                    }
                    break;
                // Code 0 maps to an empty string, which is the same result as an unknown code, so
                // a caller cannot tell the two apart from the return value.
                case "デイリー":
                    switch (num)
                    {
                        case 0: return string.Empty;
                        case 1:             return "初級";
                        case 2:             return "中級";
                        case 3:             return "上級";
                    }
                    break;
            }
        }
        else
        {
            // 英語
            switch (type)
            {
                case "評判":
                    switch (num)
                    {
                        case 0: return "unknown";
                        case 1: return "weakly";
                        case 2: return "normal";
                        case 3: return "famous";
                        case 4: return "invincible";
                    }
                    break;
                case "育成方針":
                    switch (num)
                    {
                        case 0: return "Well-balanced";
                        case 1: return "Big ball";
                        case 2: return "Small ball";
                        case 3: return "Airtight fielding";
                        case 4: return "Pitchers' battle";
                    }
                    break;
                case "性格":
                    switch (num)
                    {
                        case 0: return "sociable";
                        case 1: return "shy";
                        case 2: return "restless";
                        case 3: return "friendly";
                        case 4: return "earnest";
                        case 5: return "genius";
                    }
                    break;
                // Follows the same default rule as the Japanese abbreviation table. In English the
                // full 守備 table returns the same abbreviations, so both keys give identical text.
                case "守備略":
                    switch (num)
                    {
                        case 1: return "P";
                        case 2: return "C";
                        case 3: return "1B";
                        case 4: return "2B";
                        case 5: return "3B";
                        case 6: return "SS";
                        case 7: return "LF";
                        case 8: return "CF";
                        case 9: return "RF";
                        default:return "BW";
                    }
                case "守備":
                    switch (num)
                    {
                        case 1: return "P";
                        case 2: return "C";
                        case 3: return "1B";
                        case 4: return "2B";
                        case 5: return "3B";
                        case 6: return "SS";
                        case 7: return "LF";
                        case 8: return "CF";
                        case 9: return "RF";
                        default:return "BW";
                    }
                // Uses the same digit rules as the Japanese case. Example: 11111 returns "ALL".
                // With digits of 1 at places 4 and 2 and 7 at place 1, the appends are "P", then
                // "IF", then the 守備略 label for 7, "LF", giving "PIFLF".
                case "Utility":
                    var sb = new StringBuilder();
                    if (num == 11111)
                    {
                        sb.Append("ALL");
                    }
                    else
                    {
                        if (TeamData.getIntDigit(num, 4) == 1)
                        {
                            sb.Append("P");
                        }
                        if (TeamData.getIntDigit(num, 3) == 1)
                        {
                            sb.Append("C");
                        }
                        if (TeamData.getIntDigit(num, 2) == 1)
                        {
                            sb.Append("IF");
                        }
                        if (TeamData.getIntDigit(num, 1) == 1)
                        {
                            sb.Append("OF");
                        }
                        if (TeamData.getIntDigit(num, 2) > 1)
                        {
                            sb.Append(getString("守備略", TeamData.getIntDigit(num, 2)));
                        }
                        if (TeamData.getIntDigit(num, 1) > 1)
                        {
                            sb.Append(getString("守備略", TeamData.getIntDigit(num, 1)));
                        }
                    }
                    return sb.ToString();

                case "打":
                case "投":
                    switch (num)
                    {
                        case 0: return "R";
                        case 1: return "L";
                        case 2: return "S";
                    }
                    break;
                // Uses the same codes and fallback as the Japanese 自主練 table.
                case "自主練":
                    switch (num)
                    {
                        case 0: return "Auto";
                        case 1: return "physical";
                        case 2: return "Batting";
                        case 3: return "Power";
                        case 4: return "Run";
                        case 5: return "Throwing";
                        case 6: return "Defense";
                        case 7: return "fast ball";
                        case 8: return "control";
                        case 9: return "breaking";
                        case 10: return "infiled";
                        case 11: return "outfiled";
                        case 12: return "pitcher";
                        case 13: return "catcher";
                        default: return "Auto";
                    }
                case "スカウト条件":
                    switch (num)
                    {
                        case 0: return "potential";
                        case 1: return "Pitcher";
                        case 2: return "catcher";
                        case 3: return "1B";
                        case 4: return "2B";
                        case 5: return "3B";
                        case 6: return "SS";
                        case 7: return "LF";
                        case 8: return "CF";
                        case 9: return "RF";
                        default: return "potential";
                    }

                case "練習カテゴリ":
                    switch (num)
                    {
                        case 0: return "Base";
                        case 1: return "Batting";
                        case 2: return "Run";
                        case 3: return "Defense";
                        case 4: return "Pitching";
                        case 5: return "Support";
                        default:return string.Empty;
                    }
                // The categories month, week and number exist only in the English table, so with
                // the Japanese language they return an empty string. Codes outside 1 to 12 also
                // return an empty string.
                case "month":
                    switch (num)
                    {
                        case 1: return "Jan.";
                        case 2: return "Feb.";
                        case 3: return "Mar.";
                        case 4: return "Apr.";
                        case 5: return "May.";
                        case 6: return "Jun.";
                        case 7: return "Jul.";
                        case 8: return "Aug.";
                        case 9: return "Sept.";
                        case 10: return "Oct.";
                        case 11: return "Nov.";
                        case 12: return "Dec.";
                        default: return string.Empty;
                    }
                // Only weeks 1 to 4 have labels. Code 0 and codes of 5 or more return an empty
                // string.
                case "week":
                    switch (num)
                    {
                        case 1: return "1st Week";
                        case 2: return "2nd Week";
                        case 3: return "3rd Week";
                        case 4: return "4th Week";
                        default:return string.Empty;
                    }
                // Builds an ordinal. Codes 1, 2 and 3 have their own suffixes, and any other value
                // gets "th" appended to its decimal form, so 4 gives "4th" and 0 gives "0th".
                case "number":
                    switch (num)
                    {
                        case 1: return "1st";
                        case 2: return "2nd";
                        case 3: return "3rd";
                        default: return num.ToString() + "th";
                    }
                case "ソート":
                    switch (num)
                    {
                        case 0: return "Order";
                        case 1: return "Old";
                        case 2: return "Position";
                        case 3: return "Group";
                        case 4: return "Stamina";
                        case 5: return "Personality";
                        case 6: return "FastBall";
                        case 7: return "Batting";
                        case 8: return "Total";
                    }
                    break;
            }
        }
        // Reached when the category is unknown, or when a category with no default had no matching
        // code.
        return string.Empty;
    }

    /// <summary>
    /// Returns a new list of assistant messages. When gameMode is true it holds match-day lines;
    /// otherwise it holds weather and practice tips. All message texts are Japanese whatever
    /// Main.langStr holds. Both modes always add several entries, and choosing which one to show is
    /// left to the caller.
    /// </summary>
    public static List<ManagerMessage> getManagerInfo(bool gameMode, int weather)
    {
        var list = new List<ManagerMessage>();
        if (gameMode)
        {
            list.Add(new ManagerMessage("試合がんばろう！", 0, 0, 0, 2));
            list.Add(new ManagerMessage("選手の体調気をつけないと！", 3, 0, 0, 1));
            // Late-stage match lines need at least four wins and a month of 8 or 3. Example:
            // GameWin 4 in month 8 takes this branch. GameWin 3 in week 3 of a month other than 8
            // or 3 goes to the final-match lines below instead.
            if (Main._team.GameWin >= 4 && (Main._month.Value == 8 || Main._month.Value == 3))
            {
                list.Add(new ManagerMessage("甲子園…監督インタビュー…今のうちに考えておこう。", 2, 0, 0, 0));
                list.Add(new ManagerMessage("試合緊張するなぁ", 2, 0, 0, 0));
                list.Add(new ManagerMessage("勝ちたい！", 3, 0, 0, 2));
                list.Add(new ManagerMessage("甲子園は何点差ついてもコールドにならないんだって！", 0, 0, 0, 1));
            }
            else
            {
                list.Add(new ManagerMessage("試合は連戦になるから体力はアイテムで回復しよう。", 1, 0, 0, 1));
                list.Add(new ManagerMessage("怪我してる選手は試合には出られるけど、能力は半分になっちゃうから気をつけてね。", 2, 0, 0, 1));
                // Reached only when the outer condition failed, so exactly three wins in week 3
                // gives the final-match lines. Any other state gives the general order reminders.
                if (Main._team.GameWin == 3 && Main._week.Value == 3)
                {
                    list.Add(new ManagerMessage("勝てば甲子園だよ！", 1, 0, 0, 2));
                    list.Add(new ManagerMessage("決勝戦だー！！", 3, 0, 0, 2));
                }
                else
                {
                    list.Add(new ManagerMessage("ベンチ入りできるのは18人まで。チーム画面の「オーダー変更」で決めておこう。", 0, 0, 0, 1));
                    list.Add(new ManagerMessage("予選で優勝すれば甲子園！", 1, 0, 0, 1));
                    list.Add(new ManagerMessage("オーダー大丈夫かな？確認しておこう。", 0, 0, 0, 1));
                }
            }
        }
        else
        {
            // Weather code 2 selects the rain tips. Any other value gets the regular practice tips
            // instead.
            if (weather == 2)
            {
                list.Add(new ManagerMessage("雨の日はグラウンドが使えないから練習が限られちゃうね。", 0, 0, 0, 1));
                // Reads facility slot 1. A count above 0 picks the first line, 0 or less picks the
                // second, and exactly one of the two is added.
                if (Main._itemData.Facility[1].Num > 0)
                {
                    list.Add(new ManagerMessage("室内練習場があれば雨でも練習できるのになー", 0, 0, 0, 0));
                }
                else
                {
                    list.Add(new ManagerMessage("雨だから室内練習場で練習しよう。", 0, 0, 0, 2));
                }
            }
            else
            {
                list.Add(new ManagerMessage("体力が少ないと怪我しちゃうから「休憩」も必要だよ。", 0, 0, 0, 1));
                list.Add(new ManagerMessage("練習のミッションをクリアすると強化中のステータスがアップするよ。", 0, 0, 0, 1));
                list.Add(new ManagerMessage("練習効率はレベルと状態によって変化するよ。", 0, 0, 0, 1));
                list.Add(new ManagerMessage("練習メニューの球拾いをすると、別のグループの練習効率が上がるよ。", 0, 0, 0, 1));
                list.Add(new ManagerMessage("練習効率が0のときに練習すると、練習効率レベルが下がる時があるから気をつけよう！", 0, 0, 0, 1));
                list.Add(new ManagerMessage("ボール拾いをすると別のグループの練習効率が上がるよ！", 0, 0, 0, 1));
            }
            // From here, every non-match call adds the same shared tips whatever the weather.
            list.Add(new ManagerMessage("今週もがんばろー！", 3, 0, 0, 2));
            list.Add(new ManagerMessage("「チーム」→「グループ変更」をタップするとグループを変更できるよ。", 0, 0, 0, 1));
            list.Add(new ManagerMessage("練習はグループ毎にメニューを決めれるよ。細かく分けた方が効率的だよ。", 0, 0, 0, 1));
            list.Add(new ManagerMessage("評判がよくなると選べる練習メニューが増えたり色々いいことがあるよ。", 0, 0, 0, 1));
            list.Add(new ManagerMessage("練習メニューの休憩以外でも、選手を個別に休憩させることもできるよ。", 0, 0, 0, 1));
            list.Add(new ManagerMessage("送球の良い選手が投手へコンバートすると球速も速くなるよ。", 0, 0, 0, 1));
            list.Add(new ManagerMessage("ドリンクを飲むと選手の体力が回復するよ。ドリンクはショップで購入できるよ。", 0, 0, 0, 1));
            list.Add(new ManagerMessage("ショップで使えるポイントは試合で勝つとたくさんもらえるよ。", 0, 0, 0, 1));
            list.Add(new ManagerMessage("アプリでおかしなところがあったらサポートに連絡してね。", 0, 0, 0, 1));
            list.Add(new ManagerMessage("新しいバグを「設定」の「問合わせ」から報告するとお礼がもらえるかも！", 0, 0, 0, 1));
            list.Add(new ManagerMessage("このアプリを広めてくれると嬉しいなぁ", 0, 0, 0, 1));
            // This one extra line is added only once the year value is above 3.
            if (Main._year.Value > 3)
            {
                list.Add(new ManagerMessage("私は永遠の17歳だよ", 1, 0, 0, 0));
            }
            list.Add(new ManagerMessage("選手の性格によって上がりやすいステータスは違うんだよ。", 0, 0, 0, 1));
            list.Add(new ManagerMessage("評判がいいほど新入部員はたくさん入ってくるよ。", 0, 0, 0, 1));
            list.Add(new ManagerMessage("ベンチ入りできる選手は18人だよ。試合前に設定しておこう。", 0, 0, 0, 1));
            list.Add(new ManagerMessage("スカウトが出来るのは5月から2月までの間だよ。", 0, 0, 0, 1));
            list.Add(new ManagerMessage("スカウトできる人数には限りがあるから気をつけてね！", 0, 0, 0, 1));
            list.Add(new ManagerMessage("スカウト評価は中学レベルが基準になってるよ！", 0, 0, 0, 1));
            list.Add(new ManagerMessage("ポイントは試合で勝ったり動画広告を視聴するとたくさん手に入るよ。", 0, 0, 0, 1));
        }
        return list;
    }
}
