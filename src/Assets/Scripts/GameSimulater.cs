/*
 * Simulates one plate appearance of a baseball game and returns a GameLog that describes it.
 * simulateGame clones the incoming runners into a fresh static gameLog. Steered by
 * Game._currentOrder, it then picks a steal, bunt, walk, strikeout, hit, grounder or fly through
 * chained calcGameRate rolls, and each roll is tried only when the earlier ones failed. A result
 * helper (baseHit, groundOut, fumble and the like) writes text, counts and fielder numbers into
 * gameLog and calls a matching set* method, which moves runners and returns the runs scored.
 * Runner lists stay sorted by base with the lowest at index 0, and two-runner cases switch on the
 * lower base times ten plus the higher base, giving the keys 12, 13 and 23.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class GameSimulater : MonoBehaviour {
    /// <summary>
    /// Debug trace, reset at the start of every simulateGame call; calcGameRate appends the roll
    /// and threshold here only for the walk, strikeout and hit checks.
    /// </summary>
    public static string testLog;
    /// <summary>
    /// Result of the plate appearance in progress. simulateGame replaces it on each call and every
    /// helper writes into it, so the helpers only make sense while that call runs. Its Runner list
    /// is the one that all set* methods rearrange.
    /// </summary>
    private static GameLog gameLog;

    /// <summary>
    /// Picks the runner who steals and the base he goes for, rolls setSteal against the catcher's
    /// Throwing, then moves every runner through successSteal or missSteal. Needs at least one
    /// runner on base. The outCount passed in is the count before any caught-stealing out.
    /// </summary>
    private static void steal(Player catcher, List<Runner> runner, int outCount) {
        // 盗塁者決定
        int stealBase;
        Runner stealer = new Runner();
        // A runner alone on third, runners on second and third, or the bases loaded: the runner on
        // third tries for home (base 4). Otherwise a last runner on second goes to third; in every
        // other case the runner on first goes to second, so with first and third it is the runner
        // on first who runs.
        if ((runner.Count == 1 && runner[0].Bag == RUNNER.Third) ||
            (runner.Count == 2 && runner[1].Bag == RUNNER.Third && runner[0].Bag == RUNNER.Second) ||
            runner.Count == 3) {
            stealBase = 4;
            foreach (Runner tmp in runner) {
                if (tmp.Bag == RUNNER.Third) {
                    stealer = tmp;
                    break;
                }
            }
        } else if (runner.Count < 3 && runner[runner.Count - 1].Bag == RUNNER.Second) {
            stealBase = 3;
            foreach (Runner tmp in runner) {
                if (tmp.Bag == RUNNER.Second) {
                    stealer = tmp;
                    break;
                }
            }
        } else {
            stealBase = 2;
            foreach (Runner tmp in runner) {
                if (tmp.Bag == RUNNER.First) {
                    stealer = tmp;
                    break;
                }
            }
        }
        // The stealer's Status supplies Run and the catcher supplies Throwing; the target base
        // only shifts the rate inside setSteal.
        bool steal = setSteal(stealer, stealBase, catcher.Throwing);
        if (steal) {
            // Under order 8 a strikeout or swing text was already written, so the steal outcome is
            // appended to it instead of replacing it.
            if (Game._currentOrder == 8) gameLog.BattingResult += " ランナーは盗塁成功";
            else gameLog.BattingResult = "盗塁成功";
            // A successful steal scores at most one run, from third or from a runner pushed home
            // behind the stealer.
            gameLog.AddPoint = successSteal(runner);
        } else {
            if (Game._currentOrder == 8) gameLog.BattingResult += " ランナーも盗塁失敗";
            else gameLog.BattingResult = "盗塁失敗";
            // A caught stealing adds an out. Only gameLog.OutCount records it, because outCount
            // here is a local copy.
            outCount++;
            gameLog.OutCount = outCount;
            missSteal(runner);
        }
    }

    /// <summary>
    /// Walk: setFourRunner pushes forced runners up and returns one run only when the bases were
    /// loaded.
    /// </summary>
    private static void fourBall(Player batter, List<Runner> runner) {
        gameLog.BattingResult = "四球";
        gameLog.BatterName = batter.Name;
        gameLog.AddPoint = setFourRunner(runner, batter);
    }

    /// <summary>
    /// Returns the new out count so simulateGame can tell whether an order-8 steal is still
    /// allowed.
    /// </summary>
    private static int strikeOut(int outCount, Player batter) {
        gameLog.BattingResult = "三振";
        gameLog.BatterName = batter.Name;
        outCount++;
        gameLog.OutCount = outCount;
        return outCount;
    }

    /// <summary>
    /// Records a swinging miss without adding an out; it is called only just before the order-8
    /// steal.
    /// </summary>
    private static int swing(int outCount, Player batter) {
        gameLog.BattingResult = "空振り";
        gameLog.BatterName = batter.Name;
        gameLog.OutCount = outCount;
        return outCount;
    }

    /// <summary>
    /// Successful bunt: the batter is out and every runner moves up one base through setBunt. The
    /// text is a sacrifice only when runners were on with fewer than two outs; otherwise it is a
    /// plain grounder to the fielder in ballRoot[0].
    /// </summary>
    private static void bunt(List<int> ballRoot, int outCount, List<Runner> runner, Player batter) {
        if (runner.Count > 0 && outCount < 2)
            gameLog.BattingResult = "送りバント成功";
        else
            gameLog.BattingResult = GetString.getString("守備", ballRoot[0]) + "ゴロ";
        // The batter's out is counted before setBunt runs, so a run that scores on a bunt making
        // the third out is taken back below.
        outCount++;
        gameLog.AddPoint = setBunt(runner);
        // setBunt returns at most one run, the runner from third; a run on the third out does not
        // count, otherwise the text is overwritten.
        if (gameLog.AddPoint == 1) { // スクイズ成功
            if (outCount >= 3) gameLog.AddPoint = 0;
            else gameLog.BattingResult = "スクイズ成功";
        }
        gameLog.Defense = ballRoot[0];
        gameLog.BatterName = batter.Name;
        gameLog.OutCount = outCount;
    }

    /// <summary>
    /// Failed bunt: adds the out, then chooses between a popped-up bunt and a grounder that forces
    /// the lead runner. ballRoot keeps a second fielder only when setBuntOut reports that a double
    /// play can follow, and simulateGame reads ballRoot.Count for that decision.
    /// </summary>
    private static int buntOut(List<int> ballRoot, Player batter, List<Runner> runner, int coop, int outCount) {
        outCount++;
        // Only a bunt fielded by 1 or 2 can be popped up, and only when Random.Range(0, 5) returns
        // 4, a one-in-five chance. Clearing ballRoot rules out a double play.
        if ((ballRoot[0] == 1 || ballRoot[0] == 2) && Random.Range(0, 5) > 3) {
            gameLog.BattingResult = GetString.getString("守備", ballRoot[0]) + "フライ";
            gameLog.BallType = 1;
            gameLog.Defense = ballRoot[0];
            ballRoot.Clear();
        } else {
            gameLog.BattingResult = "送りバント失敗　" + GetString.getString("守備", ballRoot[0]) + "ゴロ";
            gameLog.Defense = ballRoot[0];
            // setBuntOut has already removed the lead runner and put the batter on first; if it
            // returns false, ballRoot is emptied so no double play is tried.
            if (!setBuntOut(runner, batter, ballRoot))
                ballRoot.Clear();
            gameLog.BallType = 0;
        }
        gameLog.OutCount = outCount;
        gameLog.BatterName = batter.Name;
        gameLog.ResultType = 3;
        return outCount;
    }

    /// <summary>
    /// Grounder out: records the batter's out first, then lets setGround move runners and possibly
    /// take that out back. setGround receives outCount by ref; if it comes back lower than the
    /// value stored in gameLog.OutCount, nobody was retired and the text is rewritten as a
    /// fielder's choice from ballRoot[0] to ballRoot[1].
    /// </summary>
    private static int groundOut(List<int> ballRoot, Player batter, List<Runner> runner, int coop, int outCount) {
        gameLog.BattingResult = GetString.getString("守備", ballRoot[0]) + "ゴロ";
        gameLog.BallType = 0;
        gameLog.Defense = ballRoot[0];
        // Stored before setGround runs so the comparison after it can detect the decrement.
        outCount++;
        gameLog.OutCount = outCount;
        gameLog.AddPoint = setGround(ballRoot, batter, runner, coop, ref outCount);
        if (gameLog.OutCount > outCount) {
            gameLog.OutCount = outCount;
            gameLog.BattingResult = GetString.getString("守備", ballRoot[0]) + "→" 
                + GetString.getString("守備", ballRoot[1]) + "フィルダースチョイス";
            // setGround only decrements outCount after a run has scored from third, so this suffix
            // reports that single run.
            if (gameLog.AddPoint > 0) {
                gameLog.BattingResult += " +1点";
            }
        }
        gameLog.BatterName = batter.Name;
        gameLog.ResultType = 3;
        return outCount;
    }

    /// <summary>
    /// Tries to turn the out already recorded into two. ballRoot must hold at least two fielders;
    /// on success setDoublePlay appends a third, so the text lists raw position numbers in throw
    /// order, such as 6-4-3. The incoming outCount already includes the first out.
    /// </summary>
    private static void doublePlay(List<int> ballRoot, Team defenseTeam, List<Runner> runner, int coop, int outCount, bool buntFlg = false) {
        bool dp = setDoublePlay(ballRoot, defenseTeam, runner, coop, outCount, buntFlg);
        if (dp) {
            outCount++;
            gameLog.OutCount = outCount;
            // When the second out ends the inning, a single run counted by setGround or setBuntOut
            // no longer stands.
            if (outCount >= 3 && gameLog.AddPoint == 1)
                gameLog.AddPoint = 0;
            // These are raw position numbers, not the names that GetString supplies elsewhere.
            gameLog.BattingResult = ballRoot[0] + "-" + ballRoot[1] + "-" + ballRoot[2] + "のダブルプレー";
            if (gameLog.AddPoint > 0) {
                gameLog.BattingResult += " その間に+1点";
            }

        } else {
            string messe;
            // On failure the first force still stands: a throw to 5 retired the runner from
            // second, a throw to 4 or 6 the runner from first, and any other fielder (such as 2)
            // the runner from third.
            if (ballRoot[1] == 5)
                messe = " セカンドランナー";
            else if (ballRoot[1] == 4 || ballRoot[1] == 6)
                messe = " ファーストランナー";
            else
                messe = " サードランナー";
            gameLog.BattingResult += messe + "フォースアウト";
            if (gameLog.AddPoint > 0) {
                gameLog.BattingResult += " その間に+1点";
            }
        }
    }

    /// <summary>
    /// Caught fly; returns the new out count so simulateGame can decide whether a tag-up is
    /// possible.
    /// </summary>
    private static int outField(List<int> ballRoot, int outCount, Player batter) {
        gameLog.BattingResult = GetString.getString("守備", ballRoot[0]) + "フライ";
        gameLog.BatterName = batter.Name;
        outCount++;
        gameLog.OutCount = outCount;
        gameLog.BallType = 1;
        gameLog.Defense = ballRoot[0];
        gameLog.ResultType = 3;
        return outCount;
    }

    /// <summary>
    /// Runs setTouchUp and turns its code into text: -1 no attempt, -2 runner thrown out (adds an
    /// out), 0 runner advanced, 1 runner scored (adds a run). Returns true only when an attempt was
    /// safe.
    /// </summary>
    private static bool touchUp(List<int> ballRoot, Player defense, List<Runner> runner, int outCount, float meter) {
        int result = setTouchUp(ballRoot, defense, runner, outCount, meter);
        string messe = string.Empty;
        // ballRoot gains a second fielder only when setTouchUp made a play: 5 for a runner going
        // to third, 2 for a runner going home.
        if (ballRoot.Count > 1) {
            if (ballRoot[1] == 5)
                messe = " セカンドランナー";
            else
                messe = " サードランナー";
        }
        if (result == -2) {
            gameLog.BattingResult += messe + "タッチアップ失敗";
            outCount++;
            gameLog.OutCount = outCount;
        } else if (result >= 0) {
            gameLog.BattingResult += messe + "タッチアップ成功";
            if (result > 0) {
                gameLog.BattingResult += " +1点";
                gameLog.AddPoint++;
            }
        }
        return result >= 0 ? true : false;
    }

    /// <summary>
    /// The batter is out automatically; the runners do not move, and simulateGame returns right
    /// after this call.
    /// </summary>
    private static void infieldFly(int ballDirection, int outCount, Player batter) {
        gameLog.BattingResult = GetString.getString("守備", ballDirection) + "インフィールドフライ";
        gameLog.BatterName = batter.Name;
        outCount++;
        gameLog.OutCount = outCount;
        gameLog.BallType = 1;
        gameLog.Defense = ballDirection;
        gameLog.ResultType = 3;
    }

    /// <summary>
    /// Moves runners through setHitRunner before writing the label, because the run total it
    /// returns is appended to the text. BallType is 0 for infield and deflected hits and 2 to 5 for
    /// single through home run; grounders elsewhere use 0 and flies use 1.
    /// </summary>
    private static void baseHit(int hitType, int ballDirection, List<Runner> runner, Player batter, float coop, int outCount) {
        gameLog.AddPoint = setHitRunner(hitType, ballDirection, runner, batter, coop, outCount);
        gameLog.BatterName = batter.Name;
        gameLog.ResultType = 1;
        gameLog.HitsCount = 1;
        switch (hitType) {
            case HIT.INFIELD:
                gameLog.BattingResult = GetString.getString("守備略", ballDirection) + "内野安打";
                gameLog.BallType = 0;
                gameLog.Defense = ballDirection;
                break;
            case HIT.SINGLE:
                gameLog.BattingResult = GetString.getString("守備略", ballDirection) + "安打";
                gameLog.BallType = 2;
                gameLog.Defense = ballDirection;
                break;
            case HIT.DOUBLE:
                gameLog.BattingResult = GetString.getString("守備略", ballDirection) + "2塁打";
                gameLog.BallType = 3;
                gameLog.Defense = ballDirection;
                break;
            case HIT.TRIPLE:
                gameLog.BattingResult = GetString.getString("守備略", ballDirection) + "3塁打";
                gameLog.BallType = 4;
                gameLog.Defense = ballDirection;
                break;
            case HIT.HOMERUN:
                gameLog.BattingResult = GetString.getString("守備略", ballDirection) + "ホームラン！";
                gameLog.BallType = 5;
                gameLog.Defense = ballDirection;
                break;
            case HIT.DEFLECTED:
                gameLog.BattingResult = GetString.getString("守備略", ballDirection) + "強襲ヒット";
                gameLog.BallType = 0;
                gameLog.Defense = ballDirection;
                break;
        }
        if (gameLog.AddPoint > 0) {
            gameLog.BattingResult += " +" + gameLog.AddPoint + "点";
        }
    }

    /// <summary>
    /// Fielding error on a grounder. The batter reaches first and runners advance through
    /// setFumble. ResultType 2 marks errors here and in badThrow and fallBall, against 1 for hits
    /// and 3 for outs.
    /// </summary>
    private static void fumble(Player defense, List<Runner> runner, Player batter, int outCount) {

        gameLog.BattingResult = GetString.getString("守備", defense.Posistion) + " エラー";
        gameLog.BatterName = batter.Name;
        gameLog.AddPoint = setFumble(defense.Posistion, runner, batter, outCount);
        gameLog.BallType = 0;
        gameLog.Defense = defense.Posistion;
        gameLog.ResultType = 2;
        if (gameLog.AddPoint > 0) {
            gameLog.BattingResult += " +" + gameLog.AddPoint + "点";
        }
    }

    /// <summary>
    /// Throwing error: setBadThrow places the batter on second, and runners already on second or
    /// third score.
    /// </summary>
    private static void badThrow(Player defense, List<Runner> runner, Player batter, int outCount) {
        gameLog.BattingResult = GetString.getString("守備", defense.Posistion) + " 悪送球";
        gameLog.BatterName = batter.Name;
        gameLog.AddPoint = setBadThrow(defense.Posistion, runner, batter, outCount);
        gameLog.BallType = 0;
        gameLog.Defense = defense.Posistion;
        gameLog.ResultType = 2;
        if (gameLog.AddPoint > 0) {
            gameLog.BattingResult += " +" + gameLog.AddPoint + "点";
        }
    }

    /// <summary>
    /// Dropped fly: setFall moves runners according to the out count and to whether the fielder was
    /// an outfielder.
    /// </summary>
    private static void fallBall(Player defense, List<Runner> runner, Player batter, int outCount) {
        gameLog.BattingResult = GetString.getString("守備", defense.Posistion) + " 落球";
        gameLog.BatterName = batter.Name;
        gameLog.AddPoint = setFall(defense.Posistion, runner, batter, outCount);
        gameLog.BallType = 1;
        gameLog.Defense = defense.Posistion;
        gameLog.ResultType = 2;
        if (gameLog.AddPoint > 0) {
            gameLog.BattingResult += " +" + gameLog.AddPoint + "点";
        }
    }

    /// <summary>
    /// Entry point. In the else-if chain below, a later check runs only when every earlier roll
    /// failed. For example, the hit rate applies only to plate appearances that were neither walks
    /// nor strikeouts, so the real share of hits is lower than the hit rate itself.
    /// </summary>
    public static GameLog simulateGame(Player pitcher, Team defenseTeam, Player batter, int outCount, List<Runner> runner) {
        gameLog = new GameLog();
        gameLog.OutCount = outCount;
        #region
        gameLog.Runner = new List<Runner>();
        // The runner list the set* methods change is built here from Clone results.
        gameLog.Runner.AddRange(runner.Select(i => (Runner)i.Clone()));
        #endregion
        testLog = string.Empty;

        if (Game._currentOrder == 7) { // mustStealのとき
            // Only a steal is simulated; the batter's outcome is not rolled.
            steal(defenseTeam.Players.First(player => player.Posistion == 2), gameLog.Runner, outCount);
            return gameLog;
        }

        // Computed before any runner moves, from the bases as they stood at the start of the plate
        // appearance.
        bool teamBatting = isTeamBatting(outCount, gameLog.Runner);
        if (Game._currentOrder == 6 || Game._currentOrder == 10) { // mustBuntのとき
            List<int> ballRange = new List<int>() { 1, 2, 3, 5 };
            int ballDirection = ballRange[Random.Range(0, ballRange.Count)];
            // LINQ First needs a player at the chosen position and throws if there is none; the
            // same holds for the other First lookups below.
            Player defense = defenseTeam.Players.First(player => player.Posistion == ballDirection);
            // Because && binds tighter than ||, a bunt fielded by 2 with a runner on third skips
            // the bad-throw roll. Otherwise a failed bad-throw roll sends the bunt to the normal
            // fielding branch.
            if (ballDirection == 2 && gameLog.Runner.Any(r => r.Bag == RUNNER.Third) ||
                !calcGameRate("悪送球", defense)) {
                // 犠打 or バントゴロ
                List<int> ballRoot = new List<int>() { ballDirection };

                // For 犠打 calcGameRate reads only the batter, so null is passed for the defense.
                if (calcGameRate("犠打", null, batter)) {
                    bunt(ballRoot, outCount, gameLog.Runner, batter);
                } else {
                    int preOutCount = outCount;
                    // Average Coop of the players at positions up to 6, truncated to int.
                    // setGround and setDoublePlay compare it against Random.Range(0, 100).
                    int coop = (int)defenseTeam.Players.Where(player => player.Posistion <= 6).Average(p => p.Coop);
                    outCount = buntOut(ballRoot, batter, gameLog.Runner, coop, outCount);
                    // A double play after a failed bunt needs an out that was actually made, at
                    // most two outs, a fielder left in ballRoot, a runner still on base, and
                    // Random.Range(0, 10) > 7, a 20 percent chance.
                    if (preOutCount < outCount && outCount <= 2 && ballRoot.Count > 0 &&
                        gameLog.Runner.Count > 0 && Random.Range(0, 10) > 7) {
                        // ダブルプレー
                        doublePlay(ballRoot, defenseTeam, gameLog.Runner, coop, outCount, buntFlg: true);
                    }
                    // Only the failed-bunt path sets BatsCount; the sacrifice and bad-throw paths
                    // leave it as created.
                    gameLog.BatsCount = 1;
                }
            } else { // 自分から投げる場合確率で悪送球
                badThrow(defense, gameLog.Runner, batter, outCount);
            }
        } else if (Game._currentOrder != 8 && (Game._currentOrder == 22 || calcGameRate("四球", pitcher))) {
            fourBall(batter, gameLog.Runner);
        } else if (calcGameRate("三振", pitcher, batter)) {
            outCount = strikeOut(outCount, batter);
            // Under order 8 the runner still goes after a strikeout unless that strikeout was the
            // third out.
            if (Game._currentOrder == 8 && outCount <= 2)
                steal(defenseTeam.Players.First(player => player.Posistion == 2), gameLog.Runner, outCount);
            gameLog.BatsCount = 1;
        } else {
            // Under order 8 there is a 40 percent chance that the batter just swings and the play
            // becomes the steal.
            if (Game._currentOrder == 8 && Random.Range(0, 10) < 4) {
                swing(outCount, batter);
                steal(defenseTeam.Players.First(player => player.Posistion == 2), gameLog.Runner, outCount);
                return gameLog;
            }
            if (calcGameRate("安打", pitcher, batter)) { // ヒットかどうか
                #region run
                gameLog.BatsCount = 1;

                // Hits always go to an outfielder; selectBallDirection appends one weighted extra
                // entry to this list.
                List<int> ballRange = new List<int>() { 7, 8, 9 };
                int ballDirection = selectBallDirection(ballRange, teamBatting, pitcher.Hand, batter);
                Player defense = defenseTeam.Players.First(player => player.Posistion == ballDirection);
                #region
                // Sum of Coop over players whose Sequence is at most 9. This is on a different
                // scale from the infield average used for grounders; isNiceRun divides it by ten.
                float coopRate = (from p in defenseTeam.Players where p.Sequence <= 9 select p.Coop).Sum();
                // Power scaled by a random factor between Contact*3/1000 and 1, so higher Contact
                // narrows the spread toward full power.
                float justmeetRate = batter.Power * Random.Range(batter.Contact * 3 / 1000f, 1f);
                #region
                //バレル計算
                justmeetRate = justmeetRate * 0.08f + 27.3f;
                // Random.Range(-45, 85) with int bounds returns -45 to 84. The clamp raises the 55
                // draws below 10 out of 130 to a 10-degree line drive, and order 5 then adds ten
                // degrees.
                float angle = Mathf.Clamp(Random.Range(-45, 85), 10, 85);
                if (Game._currentOrder == 5) angle += 10;
                float kakudo = angle * Mathf.PI / 180;
                // Projectile motion with g = 9.8: max is the time aloft, 2·v·sin(θ)/g, and ans is
                // the carry, v·cos(θ)·max. Example: power 100 with a factor of 1 gives v =
                // 100*0.08 + 27.3 = 35.3; at 45 degrees max ≈ 5.09 and ans ≈ 127, a home run.
                float max = 2f * justmeetRate * Mathf.Sin(kakudo) / 9.8f;
                float ans = justmeetRate * Mathf.Cos(kakudo) * max;
                // Logs the carry to the Unity console.
                print("飛距離：" + ans);
                // Fielder reach term. If Run and Defense average 64, log2 is 6 and the factor is
                // 100/12 ≈ 8.3, times (max - 0.1); a 3-second flight gives about 24, so the
                // fallback double needs ans above about 94.
                float meterr = 100f / (18f - Mathf.Log((defense.Run + defense.Defense) / 2f, 2)) * (max - 0.1f);
                #endregion
                // Home run at a carry of 105 or more, or 98 or more when the ball did not go to 8.
                if (ans >= 105 || (ans >= 98 && ballDirection != 8)) {
                    baseHit(HIT.HOMERUN, ballDirection, gameLog.Runner, batter, coopRate, outCount);
                    gameLog.HomerunCount = 1;
                } else {
                    // 3ベース
                    if (ballDirection >= 8 && (ans >= 80 || max >= 5) &&
                        Random.Range(20, 100) <= (batter.Run) - defense.Throwing / 10f) {
                        baseHit(HIT.TRIPLE, ballDirection, gameLog.Runner, batter, coopRate, outCount);
                    } else if (Random.Range(0, 7) > 3 && ans > 30) {
                        baseHit(HIT.DOUBLE, ballDirection, gameLog.Runner, batter, coopRate, outCount);
                    } else if (ans > 70 + meterr) {
                        baseHit(HIT.DOUBLE, ballDirection, gameLog.Runner, batter, coopRate, outCount);
                    } else {
                        baseHit(HIT.SINGLE, ballDirection, gameLog.Runner, batter, coopRate, outCount);
                    }
                }
                #endregion
                #endregion
            } else if (calcGameRate("ゴロ", pitcher, batter)) { // 引っ張り方向に行く
                #region ゴロ run

                gameLog.BatsCount = 1;
                // Grounders go to infielders other than the catcher.
                List<int> ballRange = new List<int>() { 6, 5, 1, 3, 4 };
                int ballDirection = selectBallDirection(ballRange, teamBatting, pitcher.Hand, batter);
                Player defense = defenseTeam.Players.First(player => player.Posistion == ballDirection);

                // Weak contact lowers kaisouRate, and it also raises the infield-hit chance,
                // because isInfield divides by justmeetRate.
                float justmeetRate = Random.Range(batter.Contact * 3 / 1000f, 1f);
                float kaisouRate = batter.Power * justmeetRate;
                if (isInfield(defense, batter, ballDirection, gameLog.Runner, justmeetRate)) {
                    // coop is 0 for infield and deflected hits, so isNiceRun there depends only on
                    // the base and the runner's Run.
                    baseHit(HIT.INFIELD, ballDirection, gameLog.Runner, batter, 0f, outCount);
                } else if (kaisouRate >= 55 && Random.Range(0, 100) < 20 + Mathf.Log(kaisouRate, 2) - Mathf.Log(defense.Defense, 2) * 2) {
                    baseHit(HIT.DEFLECTED, ballDirection, gameLog.Runner, batter, 0f, outCount);
                } else if (calcGameRate("エラー", defense)) {
                    fumble(defense, gameLog.Runner, batter, outCount);
                } else if (isNeedThrow(ballDirection, gameLog.Runner, outCount) && calcGameRate("悪送球", defense)) {
                    badThrow(defense, gameLog.Runner, batter, outCount);
                } else {
                    List<int> ballRoot = new List<int>() { ballDirection };
                    int preOutCount = outCount;
                    int coop = (int)defenseTeam.Players.Where(player => player.Posistion <= 6).Average(p => p.Coop);
                    outCount = groundOut(ballRoot, batter, gameLog.Runner, coop, outCount);
                    // A double play is tried only when the grounder made an out that was not the
                    // third, setGround left a pivot fielder in ballRoot, and a runner remains.
                    if (preOutCount < outCount && outCount <= 2 && ballRoot.Count > 0 && gameLog.Runner.Count > 0) {
                        // ダブルプレー
                        doublePlay(ballRoot, defenseTeam, gameLog.Runner, coop, outCount);
                    }
                }
                #endregion
            } else { // フライ
                gameLog.BatsCount = 1;
                float justmeetRate = Random.Range(batter.Contact * 3 / 1000f, 1f);
                float kaisouRate = batter.Power * justmeetRate;

                int ballDirection;
                // A fly reaches the outfield only on near-full contact (0.88 or more) together
                // with a roll below kaisouRate; otherwise the list used also includes the catcher,
                // 2.
                if (Random.Range(0, 70) < kaisouRate && justmeetRate >= 0.88f) {
                    List<int> ballRange = new List<int>() { 7, 8, 9 };
                    ballDirection = selectBallDirection(ballRange, teamBatting, pitcher.Hand, batter);
                } else {
                    List<int> ballRange = new List<int>() { 6, 5, 1, 2, 3, 4 };
                    ballDirection = selectBallDirection(ballRange, teamBatting, pitcher.Hand, batter);
                }
                Player defense = defenseTeam.Players.First(player => player.Posistion == ballDirection);

                // 内野フライ
                if (ballDirection <= 6 && outCount <= 1) {
                    // The infield fly applies with runners on first and second or the bases
                    // loaded. It returns before the drop check, so such a fly is never dropped.
                    if (gameLog.Runner.Count == 3 ||
                        (gameLog.Runner.Count == 2 && gameLog.Runner[1].Bag == RUNNER.Second && gameLog.Runner[0].Bag == RUNNER.First)) {
                        infieldFly(ballDirection, outCount, batter);
                        return gameLog;
                    }
                }
                // isFirstFly blocks drops by 3 or 4 with a runner on first and fewer than two
                // outs.
                if (calcGameRate("落球", defense) && !isFirstFly(ballDirection, gameLog.Runner, outCount)) {
                    fallBall(defense, gameLog.Runner, batter, outCount);
                } else {
                    List<int> ballRoot = new List<int>() { ballDirection };
                    outCount = outField(ballRoot, outCount, batter);
                    //バレル計算
                    float angle = Random.Range(10, 80);
                    // Same carry formula as for hits, but the angle is drawn from 10 to 79 with no
                    // clamp, and ans becomes setTouchUp's meter.
                    kaisouRate = kaisouRate * 0.08f + 27.3f;
                    if (Game._currentOrder == 5) angle += 10;
                    {
                        angle *= Mathf.PI / 180;
                        float max = 2f * kaisouRate * Mathf.Sin(angle) / 9.8f;
                        float ans = kaisouRate * Mathf.Cos(angle) * max;
                        // A tag-up is considered only after a caught outfield fly that was not the
                        // third out, carried 60 or more, with runners on base.
                        if (outCount <= 2 && ballDirection >= 7 && ans >= 60 && gameLog.Runner.Count > 0) {
                            bool tmp = touchUp(ballRoot, defense, gameLog.Runner, outCount, ans);
                            // A fly that lets a tagging runner score is not counted as an at-bat.
                            gameLog.BatsCount = tmp && gameLog.AddPoint > 0 ? 0 : 1;
                        }
                    }
                }
            }
        }
        return gameLog;
    }

    /// <summary>
    /// True for a fly to 3 or 4 with fewer than two outs and a runner on first, which, when
    /// present, is always at index 0.
    /// </summary>
    private static bool isFirstFly(int ballDirection, List<Runner> runner, int outCount) {
        if (outCount < 2 && (ballDirection == 3 || ballDirection == 4) &&
            runner.Count > 0 && runner[0].Bag == RUNNER.First) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Picks a fielder from range after appending one extra copy of one entry, so that entry is
    /// twice as likely as the others. Example: [7, 8, 9] with a right-handed result becomes [7, 8,
    /// 9, 7], giving 7 a 50 percent chance. The list passed in is changed by this method.
    /// </summary>
    private static int selectBallDirection(List<int> range, bool teamBatting, int pitcherHand, Player batter) {
        // Team batting takes effect when Random.Range(20, 100) falls below the batter's Coop, plus
        // 10 under order 9, and it always favors the last entry.
        if (teamBatting && Random.Range(20, 100) < batter.Coop + (Game._currentOrder == 9 ? 10 : 0)) {
            range.Add(range[range.Count - 1]);
            return range[Random.Range(0, range.Count)];
        }
        // A Right result favors the first entry; Left, including a resolved switch hitter, favors
        // the last.
        int bh = isBothBatter(pitcherHand, batter.Bat);
        if (bh == HAND.Right) {
            range.Add(range[0]);
        } else {
            range.Add(range[range.Count - 1]);
        }
        return range[Random.Range(0, range.Count)];
    }

    /// <summary>
    /// True with fewer than two outs and a lead runner not on third (the last element is the lead
    /// runner), or always under order 9.
    /// </summary>
    private static bool isTeamBatting(int outCount, List<Runner> runner) {
        if ((outCount < 2 && runner.Count > 0 && runner[runner.Count - 1].Bag != RUNNER.Third) ||
            Game._currentOrder == 9)
            return true;
        return false;
    }

    /// <summary>
    /// Resolves a Both batter to the side opposite the pitcher's hand; Right and Left are returned
    /// unchanged.
    /// </summary>
    public static int isBothBatter(int pitcherHand, int bat) {
        int result = bat;
        if (bat == HAND.Both) result = pitcherHand == HAND.Right ? HAND.Left : HAND.Right;
        return result;
    }
    /// <summary>
    /// Values for the pitcher's hand and the batter's side; isBothBatter turns Both into Right or
    /// Left.
    /// </summary>
    public static class HAND {
        public const int Right = 0;
        public const int Left = 1;
        public const int Both = 2;
    }

    /// <summary>
    /// Base infield-hit percentage for each fielder: 2 at 3, 5 at 4, 10 at 5 and 6, and 0 for all
    /// others.
    /// </summary>
    private static int getBallDirectionRate(int ballDirection) {
        int infieldRate = 0;
        switch (ballDirection) {
            case 3:
                infieldRate = 2;
                break;
            case 4:
                infieldRate = 5;
                break;
            case 5:
                infieldRate = 10;
                break;
            case 6:
                infieldRate = 10;
                break;
        }
        return infieldRate;
    }

    /// <summary>
    /// Infield-hit roll. The base rate depends on runners and fielder, is divided by justmeetRate
    /// so weak contact raises it, then gains a tenth of the batter's Run and loses a tenth of the
    /// fielder's Throwing. Example: runner on second, ball to 6, justmeetRate 0.5, Run 80, Throwing
    /// 50 gives 10/0.5 + 8 - 5 = 23 percent.
    /// </summary>
    private static bool isInfield(Player defense, Player batter, int ballDirection, List<Runner> runner, float justmeetRate) {
        float infieldRate = 0;
        if (runner.Count == 1) {
            switch (runner[0].Bag) {
                case 1:
                    infieldRate = ballDirection == 5 ? 5 : 1;
                    break;
                case 2:
                    infieldRate = getBallDirectionRate(ballDirection);
                    break;
                case 3:
                    infieldRate = getBallDirectionRate(ballDirection);
                    break;
            }
        } else if (runner.Count == 2) {
            // Key 12 gives a flat 2, key 13 favors 5 as a lone runner on first does, and key 23
            // uses the per-fielder table.
            switch (runner[0].Bag * 10 + runner[1].Bag) {
                case 12:
                    infieldRate = 2;
                    break;
                case 13:
                    infieldRate = ballDirection == 5 ? 5 : 1;
                    break;
                case 23:
                    infieldRate = getBallDirectionRate(ballDirection);
                    break;
            }
        } else if (runner.Count == 3) {
            // Bases loaded, like empty bases, leaves only the Run and Throwing terms.
            infieldRate = 0;
        }
        infieldRate /= justmeetRate;
        infieldRate = 0.1f * batter.Run + infieldRate - 0.1f * defense.Throwing;
        return Random.Range(0, 100) < infieldRate ? true : false;
    }

    /// <summary>
    /// False means the fielder makes no throw, so no bad throw is rolled: 40 percent of grounders
    /// to 5 or 3 with runners on first and second, fixed fielders when the bases are loaded, and
    /// half of grounders to 3 in any other situation.
    /// </summary>
    private static bool isNeedThrow(int ballDirection, List<Runner> runner, int outCount) {
        if (runner.Count == 2 && runner[0].Bag == RUNNER.First && runner[1].Bag == RUNNER.Second) {
            if ((ballDirection == 5 || ballDirection == 3) && Random.Range(0, 10) < 4)
                return false;
        } else if (runner.Count == 3) {
            if (outCount < 2) {
                if (ballDirection == 2) return false;
            } else if (outCount == 2) {
                if (ballDirection == 2 || ballDirection == 5 || ballDirection == 3) return false;
            }
        } else if (ballDirection == 3) {
            if (Random.Range(0, 10) < 5) return false;
        }
        return true;
    }

    /// <summary>
    /// Shrinks a rate when the top side leads (if Game.isTop) or the bottom side leads (otherwise)
    /// by more than 5, 7 or 9 runs, multiplying it by 0.8, 0.65 or 0.5. Example: top, 12 to 3, a
    /// lead of 9 is not above 9 but is above 7, so the factor is 0.65.
    /// </summary>
    private static float nasake(float rate) {
        if ((Game.isTop && Game._topPoint - Game._botPoint > 9) || (!Game.isTop && Game._botPoint - Game._topPoint > 9)) {
            return rate * 0.5f;
        } else if ((Game.isTop && Game._topPoint - Game._botPoint > 7) || (!Game.isTop && Game._botPoint - Game._topPoint > 7)) {
            return rate * 0.65f;
        } else if ((Game.isTop && Game._topPoint - Game._botPoint > 5) || (!Game.isTop && Game._botPoint - Game._topPoint > 5)) {
            return rate * 0.8f;
        } else {
            return rate;
        }
    }
    /// <summary>
    /// Builds a percentage for the event type and succeeds when an integer roll from 0 to 99 falls
    /// below it, so a rate of 0 or less never fires and one above 99 always does. An unknown type
    /// keeps 0 and always fails. defense is the pitcher for walk, strikeout, hit and grounder
    /// checks and the fielder for error checks.
    /// </summary>
    private static bool calcGameRate(string type, Player defense, Player batter = null) {
        float gameRate = 0;

        switch (type) {
            case "四球":
                // Control 50 gives 7.5 percent before the order adjustments and nasake.
                gameRate = -0.13f * defense.Control + 14f;
                gameRate += Game._currentOrder == 2 ? -10 : 0;
                gameRate += Game._currentOrder == 3 ? 5 : 0;
                gameRate += Game._currentOrder == 14 ? 10 : 0;
                gameRate += Game._currentOrder == 15 ? -15 : 0;
                gameRate = nasake(gameRate);
                testLog += "\n四球(制球" + defense.Control + "):";
                break;
            case "三振":
                // Pitcher score minus batter score, times 0.4, plus 10, clamped to 0–40; the order
                // adjustments that follow can move it outside that range. Example: 70 against 60
                // gives 14 percent.
                gameRate = Mathf.Clamp((calcScore(type, defense) - calcScore(type, null, batter)) * 0.4f + 10, 0, 40);
                gameRate += Game._currentOrder == 2 ? -10 : 0;
                gameRate += Game._currentOrder == 14 ? 5 : 0;
                gameRate += Game._currentOrder == 15 ? -15 : 0;
                testLog += "\n三振(投" + calcScore(type, defense) + "、打" + calcScore(type, null, batter) + "):";
                break;
            case "安打":
                // Contact 60 gives 26; a batter score 10 above the pitcher's adds 3, for 29,
                // before the 9–42 clamp.
                gameRate = 0.2f * batter.Contact + 14;
                float score = (calcScore(type, null, batter) - calcScore(type, defense));
                gameRate = Mathf.Clamp(score * 0.3f + gameRate, 9, 42);
                gameRate += Game._currentOrder == 21 ? 10 : 0;
                gameRate += Game._currentOrder == 19 || Game._currentOrder == 20 ? 10 : 0;
                // Subtracting -5 adds 5 under order 14.
                gameRate -= Game._currentOrder == 14 ? -5 : 0;
                gameRate += Game._currentOrder == 15 ? 5 : 0;
                gameRate = nasake(gameRate);
                testLog += "\n安打(投" + calcScore(type, defense) + "、打" + calcScore(type, null, batter) + "):";
                break;
            case "ゴロ":
                // Speed 120 and Breaking 50 give 50 + 40 - 50 = 40 percent, before orders 4 and 5
                // shift it by 15.
                gameRate = 50 + (defense.Speed - 100) * 2 - defense.Breaking;
                gameRate += Game._currentOrder == 4 ? 15 : 0;
                gameRate += Game._currentOrder == 5 ? -15 : 0;
                break;
            case "エラー":
                // With Defense 50 the error rate is 7 percent; the bad-throw and drop formulas
                // below give 4.5 and 2.5.
                gameRate = -0.13f * defense.Defense + 13.5f;
                gameRate += Game._currentOrder == 15 ? -4 : 0;
                gameRate = nasake(gameRate);
                break;
            case "悪送球":
                gameRate = -0.08f * defense.Defense + 8.5f;
                gameRate = nasake(gameRate);
                break;
            case "落球":
                gameRate = -0.04f * defense.Defense + 4.5f;
                gameRate = nasake(gameRate);
                break;
            case "犠打":
                // Contact 50 gives 89 percent; subtracting -10 adds 10 under orders 19 and 20.
                gameRate = 0.04f * batter.Contact + 87;
                gameRate -= Game._currentOrder == 19 || Game._currentOrder == 20 ? -10 : 0;
                break;
        }
        // Random.Range with int bounds, so random is a whole number from 0 to 99.
        float random = Random.Range(0, 100);

        // Only these three types leave a trace in testLog.
        if (type == "四球" || type == "三振" || type == "安打") {
            if (random < gameRate) testLog += "成立  変" + random + " 値" + gameRate;
            else testLog += "なし  変" + random + " 値" + gameRate;
        }
        return random < gameRate ? true : false;
    }

    /// <summary>
    /// Pitcher score when batter is null: two thirds of TeamData.convertFromSpeed(Speed) plus a
    /// third of the mean of Control and Breaking. Batter score: 3/5 of Contact plus 2/5 of Power,
    /// so 70 and 50 give 62. Any other type scores 10.
    /// </summary>
    private static float calcScore(string type, Player defense, Player batter = null) {
        if (type == "三振" || type == "安打") {
            if (batter == null) {
                return TeamData.convertFromSpeed(defense.Speed) * 2f / 3f + (defense.Control + defense.Breaking) / 2f / 3f;
            } else {
                return batter.Contact * 3f / 5f + batter.Power * 2f / 5f;
            }
        }
        return 10;
    }
    /// <summary>
    /// True when the score difference is at most one run.
    /// </summary>
    private static bool isCloseGame() {
        if (Mathf.Abs(Game._topPoint - Game._botPoint) <= 1)
            return true;
        return false;
    }

    /// <summary>
    /// Rolls whether a runner takes an extra base. Order 8 always runs, and order 17 holds 60
    /// percent of the time before any roll. Base chance on first is 10 (20 with two outs) plus 15
    /// per step of ballDirection beyond 8, so -15 at 7 and +15 at 9; on second it is 20 (40 with
    /// two outs); on third it is 0. Then coop/10 is subtracted and Run/10 added, for example 25 -
    /// 10 + 7 = 22 percent.
    /// </summary>
    private static bool isNiceRun(Runner runner, int ballDirection, float coop, int outCount) {
        if (Game._currentOrder == 8) return true;
        if (Game._currentOrder == 17 && Random.Range(0, 100) < 60) return false;
        int tmp = 0;
        if (runner.Bag == RUNNER.First) {
            tmp += outCount >= 2 ? 20 : 10;
            tmp += (ballDirection - 8) * 15;
        } else if (runner.Bag == RUNNER.Second) {
            tmp = outCount >= 2 ? 40 : 20;
        }
        return Random.Range(0, 100) < tmp - coop / 10f + runner.Status.Run / 10f ? true : false;
    }

    /// <summary>
    /// Forces runners only where needed: a runner alone on second or third stays put, and first and
    /// third becomes second and third. With the bases loaded, the runner from third is removed as a
    /// run. The batter is always inserted at index 0, which keeps the list sorted.
    /// </summary>
    private static int setFourRunner(List<Runner> runner, Player batter) {
        int rbi = 0;
        if (runner.Count == 1 && runner[0].Bag == RUNNER.First) {
            // A lone runner on second or third is not forced and does not move.
            runner[0].Bag++;
        } else if (runner.Count == 2) {
            if (runner[1].Bag == RUNNER.Third) {
                runner[0].Bag = RUNNER.Second;
            } else {
                runner[0].Bag++;
                runner[1].Bag++;
            }
        } else if (runner.Count == 3) {
            runner[0].Bag++;
            runner[1].Bag++;
            runner.RemoveAt(2);
            rbi++;
            gameLog.BattingResult += " 押し出し + 1";
        }
        runner.Insert(0, new Runner(RUNNER.First, batter));
        return rbi;
    }

    /// <summary>
    /// Every runner moves up one base and whoever was on third scores; returns 0 or 1. The batter
    /// is not added to the list because he is out.
    /// </summary>
    private static int setBunt(List<Runner> runner) {
        int tmp = 0;
        if (runner.Count == 1) {
            if (runner[0].Bag == RUNNER.Third) {
                runner.RemoveAt(0);
                tmp++;
            } else {
                runner[0].Bag += 1;
            }
        } else if (runner.Count == 2) {
            if (runner[1].Bag == RUNNER.Third) {
                runner.RemoveAt(1);
                tmp++;
            } else {
                runner[1].Bag++;
            }
            runner[0].Bag += 1;
        } else if (runner.Count == 3) {
            runner[0].Bag++;
            runner[1].Bag++;
            runner.RemoveAt(2);
            tmp++;
        }
        return tmp;
    }

    /// <summary>
    /// The lead runner is forced out and the batter takes first. Returns true, with the next
    /// fielder appended to ballRoot, only when a double play can follow: 6 for a lone runner from
    /// first, 2 with the bases loaded.
    /// </summary>
    private static bool setBuntOut(List<Runner> runner, Player batter, List<int> ballRoot) {
        bool doublePlay = false;
        if (runner.Count == 1) {
            if (runner[0].Bag == RUNNER.First) {
                doublePlay = true;
                ballRoot.Add(6);
            }
            // A lone runner is removed whichever base he stood on.
            runner.RemoveAt(0);
        } else if (runner.Count == 2) {
            runner.RemoveAt(1);
            runner[0].Bag++;
        } else if (runner.Count == 3) {
            runner[0].Bag++;
            runner[1].Bag++;
            runner.RemoveAt(2);
            doublePlay = true;
            ballRoot.Add(2);
        }
        runner.Insert(0, new Runner(RUNNER.First, batter));
        return doublePlay;
    }

    /// <summary>
    /// Moves runners for a hit and returns runs. Home runs and triples clear the bases. Infield and
    /// deflected hits push only forced runners, and a runner from third scores on isNiceRun or with
    /// two outs. Singles and doubles roll isNiceRun per runner. Setting a Runner's Status to the
    /// batter means the old runner scored and the batter now occupies that object's base.
    /// </summary>
    private static int setHitRunner(int hitType, int ballDirection, List<Runner> runner, Player batter, float coop, int outCount) {
        int rbi = 0;
        if (hitType == HIT.HOMERUN) {
            // Every runner plus the batter scores.
            rbi = runner.Count + 1;
            runner.Clear();
        } else if (hitType == HIT.TRIPLE) {
            rbi = runner.Count;
            runner.Clear();
            runner.Insert(0, new Runner(RUNNER.Third, batter));
        } else if (hitType == HIT.INFIELD || hitType == HIT.DEFLECTED) {
            if (runner.Count == 1) {
                bool nice = isNiceRun(runner[0], ballDirection, coop, outCount);
                switch (runner[0].Bag) {
                    case 1:
                        runner[0].Bag = RUNNER.Second;
                        runner.Insert(0, new Runner(RUNNER.First, batter));
                        break;
                    case 2:
                        // On an infield hit to 1 or 2, a runner on second holds unless order 8
                        // applies or there are two outs.
                        if ((ballDirection == 1 || ballDirection == 2) && Game._currentOrder != 8 && outCount != 2) {
                            runner[0].Bag = RUNNER.Second;
                        } else {
                            runner[0].Bag = RUNNER.Third;
                        }
                        runner.Insert(0, new Runner(RUNNER.First, batter));
                        break;
                    case 3:
                        // Scoring is represented by moving this runner to first with the batter's
                        // Status instead of adding a new Runner.
                        if (nice || outCount == 2) {
                            rbi++;
                            runner[0].Bag = RUNNER.First;
                            runner[0].Status = batter;
                        } else {
                            runner.Insert(0, new Runner(RUNNER.First, batter));
                        }
                        break;
                }
            } else if (runner.Count == 2) {
                bool nice = isNiceRun(runner[1], ballDirection, coop, outCount);
                switch (runner[0].Bag * 10 + runner[1].Bag) {
                    case 12:
                        runner[0].Bag = RUNNER.Second;
                        runner[1].Bag = RUNNER.Third;
                        runner.Insert(0, new Runner(RUNNER.First, batter));
                        break;
                    case 13:
                        if (nice || outCount == 2) {
                            rbi++;
                            runner.RemoveAt(1);
                        }
                        runner[0].Bag = RUNNER.Second;
                        runner.Insert(0, new Runner(RUNNER.First, batter));
                        break;
                    case 23:
                        if (nice || outCount == 2) {
                            rbi++;
                            runner.RemoveAt(1);
                            if (ballDirection == 4 || ballDirection == 3 || Game._currentOrder == 8)
                                runner[0].Bag = RUNNER.Third;
                        }
                        runner.Insert(0, new Runner(RUNNER.First, batter));
                        break;
                }
            } else if (runner.Count == 3) {
                // Bases loaded: the runner from third is forced home and everyone else moves up
                // one base.
                rbi++;
                runner.RemoveAt(2);
                runner[1].Bag = RUNNER.Third;
                runner[0].Bag = RUNNER.Second;
                runner.Insert(0, new Runner(RUNNER.First, batter));
            } else {
                runner.Insert(0, new Runner(RUNNER.First, batter));
            }
        } else {
            if (runner.Count == 1) {
                bool nice = isNiceRun(runner[0], ballDirection, coop, outCount);
                switch (runner[0].Bag) {
                    case 1:
                        if (hitType == HIT.DOUBLE) {
                            if (nice) {
                                rbi++;
                                runner[0].Bag = RUNNER.Second;
                                runner[0].Status = batter;
                            } else {
                                runner[0].Bag = RUNNER.Third;
                                // new Runner(hitType, batter) works as a base number because
                                // SINGLE and DOUBLE equal First and Second.
                                runner.Insert(0, new Runner(hitType, batter));
                            }
                        } else {
                            runner[0].Bag = nice ? RUNNER.Third : RUNNER.Second;
                            runner.Insert(0, new Runner(hitType, batter));
                        }
                        break;
                    case 2:
                        if (hitType == HIT.DOUBLE) {
                            rbi++;
                            runner[0].Status = batter;
                        } else if (nice || Random.Range(0, 10) < 3) {
                            rbi++;
                            runner[0].Bag = RUNNER.First;
                            runner[0].Status = batter;
                        } else {
                            runner[0].Bag = RUNNER.Third;
                            runner.Insert(0, new Runner(hitType, batter));
                        }
                        break;
                    case 3:
                        rbi++;
                        runner[0].Bag = hitType == HIT.DOUBLE ? RUNNER.Second : RUNNER.First;
                        runner[0].Status = batter;
                        break;
                }
            } else if (runner.Count == 2) {
                // niceSecond is rolled for the lead runner and niceFirst for the trailing one,
                // whichever bases they are on.
                bool niceSecond = isNiceRun(runner[1], ballDirection, coop, outCount);
                bool niceFirst = isNiceRun(runner[0], ballDirection, coop, outCount);
                switch (runner[0].Bag * 10 + runner[1].Bag) {
                    case 12:
                        if (hitType == HIT.DOUBLE) {
                            rbi++;
                            runner.RemoveAt(1);
                            if (niceFirst) {
                                rbi++;
                                runner[0].Bag = RUNNER.Second;
                                runner[0].Status = batter;
                            } else {
                                runner[0].Bag = RUNNER.Third;
                                runner.Insert(0, new Runner(hitType, batter));
                            }
                        } else {
                            if (niceSecond || Random.Range(0, 10) < 4) {
                                rbi++;
                                runner.RemoveAt(1);
                                runner[0].Bag = niceFirst ? RUNNER.Third : RUNNER.Second;
                            } else {
                                runner[1].Bag = RUNNER.Third;
                                runner[0].Bag = RUNNER.Second;
                            }
                            runner.Insert(0, new Runner(hitType, batter));
                        }
                        break;
                    case 13:
                        if (hitType == HIT.DOUBLE) {
                            rbi++;
                            runner.RemoveAt(1);
                            if (niceFirst) {
                                rbi++;
                                runner[0].Bag = RUNNER.Second;
                                runner[0].Status = batter;
                            } else {
                                runner[0].Bag = RUNNER.Third;
                                runner.Insert(0, new Runner(hitType, batter));
                            }
                        } else {
                            rbi++;
                            runner.RemoveAt(1);
                            runner[0].Bag = niceFirst ? RUNNER.Third : RUNNER.Second;
                            runner.Insert(0, new Runner(hitType, batter));
                        }
                        break;
                    case 23:
                        if (hitType == HIT.DOUBLE) {
                            // Both runners score, and the object of the runner from second now
                            // stands for the batter on second.
                            rbi += 2;
                            runner.RemoveAt(1);
                            runner[0].Status = batter;
                        } else {
                            rbi++;
                            runner.RemoveAt(1);
                            if (niceFirst || Random.Range(0, 10) < 4) {
                                rbi++;
                                runner[0].Bag = RUNNER.First;
                                runner[0].Status = batter;
                            } else {
                                runner[0].Bag = RUNNER.Third;
                                runner.Insert(0, new Runner(hitType, batter));
                            }
                        }
                        break;
                }
            } else if (runner.Count == 3) {

                // niceThird is rolled for runner[1], the runner from second, who becomes the lead
                // once the runner from third is removed.
                bool niceThird = isNiceRun(runner[1], ballDirection, coop, outCount);
                bool niceFirst = isNiceRun(runner[0], ballDirection, coop, outCount);
                rbi++;
                runner.RemoveAt(2);
                if (hitType == HIT.DOUBLE) {
                    rbi++;
                    runner.RemoveAt(1);
                    if (niceFirst) {
                        rbi++;
                        runner[0].Bag = RUNNER.Second;
                        runner[0].Status = batter;
                    } else {
                        runner[0].Bag = RUNNER.Third;
                        runner.Insert(0, new Runner(hitType, batter));
                    }
                } else {
                    if (niceThird || Random.Range(0, 10) < 4) {
                        rbi++;
                        runner.RemoveAt(1);
                        runner[0].Bag = niceFirst ? RUNNER.Third : RUNNER.Second;
                        runner.Insert(0, new Runner(hitType, batter));
                    } else {
                        runner[1].Bag = RUNNER.Third;
                        runner[0].Bag = RUNNER.Second;
                        runner.Insert(0, new Runner(hitType, batter));
                    }
                }
            } else {
                // Empty bases: the batter goes to second on a double and to first on a single.
                if (hitType == HIT.DOUBLE)
                    runner.Add(new Runner(RUNNER.Second, batter));
                else
                    runner.Add(new Runner(RUNNER.First, batter));
            }
        }
        return rbi;
    }

    /// <summary>
    /// Error on a grounder: the batter always reaches first and forced runners move up. A runner on
    /// third scores with two outs, under order 8, or 40 percent of the time otherwise.
    /// </summary>
    private static int setFumble(int defensePosition, List<Runner> runner, Player batter, int outCount) {
        int tmp = 0;
        if (runner.Count == 1) {
            switch (runner[0].Bag) {
                case 1:
                    runner[0].Bag = RUNNER.Second;
                    runner.Insert(0, new Runner(RUNNER.First, batter));
                    break;
                case 2:
                    // A runner on second holds on an error by 5 or 6 unless order 8 applies.
                    if ((defensePosition == 5 || defensePosition == 6) && 
                        Game._currentOrder != 8) {
                        runner[0].Bag = RUNNER.Second;
                    } else {
                        runner[0].Bag = RUNNER.Third;
                    }
                    runner.Insert(0, new Runner(RUNNER.First, batter));
                    break;
                case 3:
                    if ((outCount < 2 && Random.Range(0, 10) < 4) || Game._currentOrder == 8) {
                        tmp++;
                        runner[0].Bag = RUNNER.First;
                        runner[0].Status = batter;
                    } else if (outCount == 2) {
                        tmp++;
                        runner[0].Bag = RUNNER.First;
                        runner[0].Status = batter;
                    } else {
                        runner.Insert(0, new Runner(RUNNER.First, batter));
                    }
                    break;
            }
        } else if (runner.Count == 2) {
            switch (runner[0].Bag * 10 + runner[1].Bag) {
                case 12:
                    runner[0].Bag = RUNNER.Second;
                    runner[1].Bag = RUNNER.Third;
                    runner.Insert(0, new Runner(RUNNER.First, batter));
                    break;
                case 13:
                    if (outCount == 2 || Random.Range(0, 10) < 4) {
                        tmp++;
                        runner.RemoveAt(1);
                    }
                    // First + 1 is second base.
                    runner[0].Bag = RUNNER.First + 1;
                    runner.Insert(0, new Runner(RUNNER.First, batter));
                    break;
                case 23:
                    if (outCount == 2 || Random.Range(0, 10) < 4) {
                        tmp++;
                        runner.RemoveAt(1);
                        runner[0].Bag = RUNNER.Third;
                    }
                    runner.Insert(0, new Runner(RUNNER.First, batter));
                    break;
            }
        } else if (runner.Count == 3) {
            tmp++;
            runner.RemoveAt(2);
            runner[1].Bag = RUNNER.Third;
            runner[0].Bag = RUNNER.Second;
            runner.Insert(0, new Runner(RUNNER.First, batter));
        } else {
            runner.Insert(0, new Runner(RUNNER.First, batter));
        }
        return tmp;
    }

    /// <summary>
    /// The batter always ends on second (First + 1), so runners on second or third always score and
    /// a runner on first reaches third. Example: runners on first and second give one run, a runner
    /// on third and the batter on second.
    /// </summary>
    private static int setBadThrow(int defensePosition, List<Runner> runner, Player batter, int outCount) {
        int tmp = 0;
        if (runner.Count == 1) {
            switch (runner[0].Bag) {
                case 1:
                    runner[0].Bag = RUNNER.First + 2;
                    runner.Insert(0, new Runner(RUNNER.First + 1, batter));
                    break;
                case 2:
                    tmp++;
                    // The runner scores, and the same object, left on second, now stands for the
                    // batter.
                    runner[0].Status = batter;
                    break;
                case 3:
                    tmp++;
                    runner[0].Bag = RUNNER.Second;
                    runner[0].Status = batter;
                    break;
            }
        } else if (runner.Count == 2) {
            switch (runner[0].Bag * 10 + runner[1].Bag) {
                case 12:
                    tmp++;
                    runner.RemoveAt(1);
                    runner[0].Bag = RUNNER.Third;
                    runner.Insert(0, new Runner(RUNNER.First + 1, batter));
                    break;
                case 13:
                    tmp++;
                    runner.RemoveAt(1);
                    runner[0].Bag = RUNNER.First + 2;
                    runner.Insert(0, new Runner(RUNNER.First + 1, batter));
                    break;
                case 23:
                    tmp += 2;
                    runner.RemoveAt(1);
                    runner[0].Bag = RUNNER.Second;
                    runner[0].Status = batter;
                    break;
            }
        } else if (runner.Count == 3) {
            tmp += 2;
            runner.RemoveAt(2);
            runner.RemoveAt(1);
            runner[0].Bag = RUNNER.Third;
            runner.Insert(0, new Runner(RUNNER.First + 1, batter));
        } else {
            runner.Insert(0, new Runner(RUNNER.First + 1, batter));
        }
        return tmp;
    }

    /// <summary>
    /// Dropped fly. With fewer than two outs, an outfield drop moves everyone up one base, and an
    /// infield drop lets a runner from third score only when 6, 4 or 3 dropped it. With two outs
    /// every runner advances three bases on an outfield drop or two on an infield drop. Example:
    /// two outs, runner on first, outfield drop: 1 + 3 = 4, one run, batter on second.
    /// </summary>
    private static int setFall(int defensePosition, List<Runner> runner, Player batter, int outCount) {
        int tmp = 0;
        if (outCount < 2) {
            if (defensePosition >= 7) {
                foreach (Runner tmp2 in runner) {
                    tmp2.Bag += 1;
                }
                // Counted before removal; a Bag above Third means the runner crossed home.
                tmp += runner.Count(r => r.Bag > RUNNER.Third);
                runner.RemoveAll(r => r.Bag > RUNNER.Third);
                runner.Insert(0, new Runner(RUNNER.First, batter));
            } else if (runner.Count == 1) {
                switch (runner[0].Bag) {
                    case 1:
                        runner[0].Bag = RUNNER.First + 1;
                        runner.Insert(0, new Runner(RUNNER.First, batter));
                        break;
                    case 2:
                        // A runner on second takes third only when 3 or 2 dropped the ball.
                        if ((defensePosition == 3 || defensePosition == 2))
                            runner[0].Bag = RUNNER.Third;
                        runner.Insert(0, new Runner(RUNNER.First, batter));
                        break;
                    case 3:
                        if (defensePosition == 6 || defensePosition == 4 || defensePosition == 3) {
                            tmp++;
                            runner[0].Bag = RUNNER.First;
                            runner[0].Status = batter;
                        } else {
                            runner.Insert(0, new Runner(RUNNER.First, batter));
                        }
                        break;
                }
            } else if (runner.Count == 2) {
                switch (runner[0].Bag * 10 + runner[1].Bag) {
                    case 12:
                        runner[0].Bag = RUNNER.First + 1;
                        runner[1].Bag = RUNNER.First + 2;
                        runner.Insert(0, new Runner(RUNNER.First, batter));
                        break;
                    case 13:
                        if (defensePosition == 6 || defensePosition == 4 || defensePosition == 3) {
                            tmp++;
                            runner.RemoveAt(1);
                        }
                        runner[0].Bag = RUNNER.First + 1;
                        runner.Insert(0, new Runner(RUNNER.First, batter));
                        break;
                    case 23:
                        if (defensePosition == 6 || defensePosition == 4 || defensePosition == 3) {
                            tmp++;
                            runner.RemoveAt(1);
                            runner[0].Bag = RUNNER.Third;
                        }
                        runner.Insert(0, new Runner(RUNNER.First, batter));
                        break;
                }
            } else {
                runner.Insert(0, new Runner(RUNNER.First, batter));
            }
        } else {
            foreach (Runner tmp2 in runner) {
                // RUNNER.Third and RUNNER.Second serve here as counts of bases, 3 and 2.
                tmp2.Bag += defensePosition >= 7 ? RUNNER.Third : RUNNER.Second;
            }
            tmp += runner.Count(r => r.Bag > RUNNER.Third);
            runner.RemoveAll(r => r.Bag > RUNNER.Third);
            if (defensePosition >= 7)
                runner.Insert(0, new Runner(RUNNER.Second, batter));
            else
                runner.Insert(0, new Runner(RUNNER.First, batter));
        }
        return tmp;
    }

    /// <summary>
    /// Moves runners after a grounder out and returns runs. ballRoot is cleared when no double play
    /// follows, or gets the next fielder: a middle infielder for a force at second, 5 for third, 2
    /// for home. outCount already includes the batter's out and is decremented when the play
    /// retires nobody, which groundOut reports as a fielder's choice. Setting runner[0].Status to
    /// the batter means the runner from first was forced and the batter stands on first.
    /// </summary>
    private static int setGround(List<int> ballRoot, Player batter, List<Runner> runner, int coop, ref int outCount) {
        // On the third out no runner moves and no run scores; ballRoot keeps one entry, and the
        // caller's outCount check stops any double play.
        if (outCount >= 3) return 0;
        int tmp = 0;
        if (runner.Count == 1) {
            // For a runner on first or second this roll is not read; only the third-base case uses
            // it.
            bool nice = isNiceRun(runner[0], ballRoot[0], coop, outCount);
            switch (runner[0].Bag) {
                case 1:
                    // Under order 8 the runner is already moving and reaches second while the
                    // batter is out, except on 40 percent of grounders to 6 or 4, where the force
                    // is made.
                    if (Game._currentOrder == 8 && ((ballRoot[0] != 6 && ballRoot[0] != 4) || Random.Range(0, 10) >= 4)) {
                        runner[0].Bag = RUNNER.Second;
                        ballRoot.Clear();
                    } else {
                        runner[0].Bag = RUNNER.First;
                        runner[0].Status = batter;
                        // Pivot fielder: 6 when the ball went to 4 or below, 4 when it went to 5
                        // or 6, giving sequences such as 4-6 or 6-4.
                        if (ballRoot[0] <= 4)
                            ballRoot.Add(6);
                        else if (ballRoot[0] >= 5)
                            ballRoot.Add(4);
                    }
                    break;
                case 2:
                    // The runner on second takes third on a grounder to 3 or 4 or under order 8;
                    // the batter is out either way.
                    if (Game._currentOrder == 8 || ballRoot[0] == 3 || ballRoot[0] == 4)
                        runner[0].Bag = RUNNER.Third;
                    ballRoot.Clear();
                    break;
                case 3:
                    // The runner on third scores only on isNiceRun, whose base chance for third is
                    // 0, so it comes down to Run against coop.
                    if (nice) {
                        tmp++;
                        runner.RemoveAt(0);
                    }
                    ballRoot.Clear();
                    break;
            }
        } else if (runner.Count == 2) {
            bool nice = isNiceRun(runner[1], ballRoot[0], coop, outCount);
            switch (runner[0].Bag * 10 + runner[1].Bag) {
                case 12:
                    if (Game._currentOrder == 8 && ((ballRoot[0] != 6 && ballRoot[0] != 4) || Random.Range(0, 10) >= 4)) {
                        runner[1].Bag = RUNNER.Third;
                        runner[0].Bag = RUNNER.Second;
                        ballRoot.Clear();
                    } else if (ballRoot[0] == 3 || ballRoot[0] == 4 || ballRoot[0] == 6) {
                        runner[1].Bag = RUNNER.Third;
                        runner[0].Status = batter;
                        if (ballRoot[0] == 6)
                            ballRoot.Add(4);
                        else
                            ballRoot.Add(6);
                    } else if (ballRoot[0] == 1 || ballRoot[0] == 5) {
                        // The throw to third retires the lead runner. With probability coop
                        // percent, 5 is appended so setDoublePlay can try for the batter.
                        if (Random.Range(0, 100) < coop) {
                            runner.RemoveAt(1);
                            runner[0].Bag = RUNNER.Second;
                            runner.Insert(0, new Runner(RUNNER.First, batter));
                            ballRoot.Add(5);
                        } else {
                            runner.RemoveAt(1);
                            runner[0].Bag = RUNNER.Second;
                            runner.Insert(0, new Runner(RUNNER.First, batter));
                            ballRoot.Clear();
                        }
                    }
                    break;
                case 13:
                    // In a game within one run, and not under order 21, the runner from third
                    // tries to score on isNiceRun.
                    if (isCloseGame() && Game._currentOrder != 21) {
                        if (nice) {
                            tmp++;
                            runner.RemoveAt(1);
                            if (Game._currentOrder == 8 && ((ballRoot[0] != 6 && ballRoot[0] != 4) || Random.Range(0, 10) >= 4)) {
                                runner[0].Bag = RUNNER.Second;
                                ballRoot.Clear();
                            } else if (Random.Range(0, 10) < 5) {
                                // Fielder's choice at home: the run counts, no out is made, and 2
                                // records the throw.
                                outCount--;
                                runner[0].Bag = RUNNER.Second;
                                runner.Insert(0, new Runner(RUNNER.First, batter));
                                ballRoot.Add(2);
                            } else {
                                runner[0].Status = batter;
                                if (ballRoot[0] <= 4)
                                    ballRoot.Add(6);
                                else
                                    ballRoot.Add(4);
                            }
                        } else {
                            // A second isNiceRun roll decides between the runner from third being
                            // thrown out at home and holding.
                            if (!isNiceRun(runner[1], ballRoot[0], coop, outCount)) {
                                runner.RemoveAt(1);
                                runner[0].Bag = RUNNER.Second;
                                runner.Insert(0, new Runner(RUNNER.First, batter));
                            } else if (ballRoot[0] == 6 || ballRoot[0] == 4) {
                                runner[0].Status = batter;
                            } else {
                                runner[0].Bag = RUNNER.Second;
                            }
                            ballRoot.Clear();
                        }
                    } else {
                        if (Game._currentOrder == 8 && ((ballRoot[0] != 6 && ballRoot[0] != 4) || Random.Range(0, 10) >= 4)) {
                            tmp++;
                            runner.RemoveAt(1);
                            runner[0].Bag = RUNNER.Second;
                            ballRoot.Clear();
                        } else if (ballRoot[0] == 1 && Game._currentOrder != 21) {
                            runner[0].Status = batter;
                            if (ballRoot[0] <= 4)
                                ballRoot.Add(6);
                            else
                                ballRoot.Add(4);
                        } else {
                            tmp++;
                            runner.RemoveAt(1);
                            runner[0].Status = batter;
                            if (ballRoot[0] <= 4)
                                ballRoot.Add(6);
                            else
                                ballRoot.Add(4);
                        }
                    }
                    break;
                case 23:
                    if (nice) {
                        tmp++;
                        runner.RemoveAt(1);
                        if (Random.Range(0, 10) < 5) {
                            outCount--;
                            runner[0].Bag = RUNNER.Third;
                            runner.Insert(0, new Runner(RUNNER.First, batter));
                            ballRoot.Add(2);
                        } else {
                            runner[0].Bag = ballRoot[0] == 5 && Game._currentOrder != 8 ? RUNNER.Second : RUNNER.Third;
                            ballRoot.Clear();
                        }
                    } else {
                        if (!isNiceRun(runner[1], ballRoot[0], coop, outCount)) {
                            runner.RemoveAt(1);
                            runner[0].Bag = RUNNER.Third;
                            runner.Insert(0, new Runner(RUNNER.First, batter));
                        } else {
                            runner[0].Bag = RUNNER.Second;
                        }
                        ballRoot.Clear();
                    }
                    break;
            }
        } else if (runner.Count == 3) {
            // Order 8 with an 80 percent roll: the batter is out, all runners move up and one
            // scores.
            if (Game._currentOrder == 8 && Random.Range(0, 10) < 8) {
                tmp++;
                runner.RemoveAt(2);
                runner[1].Bag = RUNNER.Third;
                runner[0].Bag = RUNNER.Second;
                ballRoot.Clear();
                
            } else if (outCount != 0 && !isCloseGame()) {
                tmp++;
                runner.RemoveAt(2);
                runner[1].Bag = RUNNER.Third;
                runner[0].Status = batter;
                if (ballRoot[0] <= 4)
                    ballRoot.Add(6);
                else
                    ballRoot.Add(4);
            } else {
                // Force at home: the runner from third is removed without a run, everyone else
                // moves up, the batter reaches first, and 2 is appended for the double-play throw.
                runner.RemoveAt(2);
                runner[1].Bag = RUNNER.Third;
                runner[0].Bag = RUNNER.Second;
                runner.Insert(0, new Runner(RUNNER.First, batter));
                ballRoot.Add(2);
            }
        }
        return tmp;
    }

    /// <summary>
    /// Attempts the second out on the batter, whom setGround or setBuntOut left at runner[0]. A
    /// bad-throw roll by the player at ballRoot[1] cancels it first, and order 21 with a grounder
    /// to 6 or 4 then guarantees it. Otherwise the chance is (coop + Throwing)/2 percent, plus 30
    /// for a lone runner on first or for first and third; coop 50 and Throwing 60 give 85. First
    /// and second qualifies only after a throw to 5.
    /// </summary>
    private static bool setDoublePlay(List<int> ballRoot, Team defenseTeam, List<Runner> runner, int coop, int outCount, bool buntFlg) {
        Player opponent = TeamData.selectPlayerWithPosition(defenseTeam.Players, ballRoot[1]);
        if (calcGameRate("悪送球", opponent)) {
            return false;
        }
        bool focus = false;
        if (Game._currentOrder == 21 && (ballRoot[0] == 6 || ballRoot[0] == 4))
            focus = true;
        if (runner.Count == 1) {
            switch (runner[0].Bag) {
                case 1:
                    if (focus || Random.Range(0, 100) < (coop + opponent.Throwing) / 2f + 30f) {
                        runner.RemoveAt(0);
                        // Final fielder: 4 after a play started by 3 or after any bunt, otherwise
                        // 3.
                        if (ballRoot[0] == 3 || buntFlg)
                            ballRoot.Add(4);
                        else
                            ballRoot.Add(3);
                        return true;
                    }
                    break;
            }
        } else if (runner.Count == 2) {
            switch (runner[0].Bag * 10 + runner[1].Bag) {
                case 12:
                    // Random.Range(10, 100) never returns less than 10, so this roll needs a
                    // higher combined rating than the others.
                    if (focus || (ballRoot[1] == 5 && Random.Range(10, 100) < (coop + opponent.Throwing) / 2f)) {
                        runner.RemoveAt(0);
                        ballRoot.Add(3);
                        return true;
                    }
                    break;
                case 13:
                    if (focus || Random.Range(0, 100) < (coop + opponent.Throwing) / 2f + 30f) {
                        runner.RemoveAt(0);
                        ballRoot.Add(3);
                        return true;
                    }
                    break;
            }
        } else if (runner.Count == 3) {
            if (focus || Random.Range(0, 100) < (coop + opponent.Throwing) / 2f) {
                runner.RemoveAt(0);
                if (ballRoot[0] == 3 || buntFlg)
                    ballRoot.Add(4);
                else
                    ballRoot.Add(3);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Decides tag-ups after a caught outfield fly, where meter is the carry. Returns -1 when
    /// nobody goes, -2 when the runner is thrown out, 0 when he takes third and 1 when he scores. A
    /// carry of 80 or more always succeeds. From third the chance is 60 + meter - 70, for example
    /// 55 percent at 65. Between 70 and 80 a runner who does not make it can still be thrown out,
    /// with chance 10 + Throwing - Run.
    /// </summary>
    private static int setTouchUp(List<int> ballRoot, Player defense, List<Runner> runner, int outCount, float meter) {
        int tmp = -1;
        if (runner.Count == 1) {
            switch (runner[0].Bag) {
                case 2:
                    // From second the chance also gains 10 per step of the fielder beyond 8, and a
                    // fly to 7 is never tried below 80. Example: ball to 9, meter 75: 60 + 10 + 5
                    // = 75 percent.
                    if ((ballRoot[0] != 7 && Random.Range(0, 100) < 60 + (ballRoot[0] - 8) * 10 + meter - 70) || meter >= 80) {
                        runner[0].Bag = RUNNER.Third;
                        tmp = 0;
                        ballRoot.Add(5);
                    } else if (ballRoot[0] != 7 && meter >= 70 && meter < 80 && Random.Range(0, 100) < 10 + defense.Throwing - runner[0].Status.Run) {
                        tmp = -2;
                        ballRoot.Add(5);
                        runner.RemoveAt(0);
                    }
                    break;
                case 3:
                    if ((Random.Range(0, 100) < 60 + meter - 70) || meter >= 80) {
                        tmp = 1;
                        runner.RemoveAt(0);
                        ballRoot.Add(2);
                    } else if (meter >= 70 && meter < 80 && Random.Range(0, 100) < 10 + defense.Throwing - runner[0].Status.Run) {
                        tmp = -2;
                        ballRoot.Add(2);
                        runner.RemoveAt(0);
                    }
                    break;
            }
        } else if (runner.Count == 2) {
            switch (runner[0].Bag * 10 + runner[1].Bag) {
                case 12:
                    if ((ballRoot[0] != 7 && (Random.Range(0, 100) < 60 + (ballRoot[0] - 8) * 10 + meter - 70)) || meter >= 80) {
                        runner[1].Bag = RUNNER.Third;
                        tmp = 0;
                        ballRoot.Add(5);
                    } else if (ballRoot[0] != 7 && meter >= 70 && meter < 80 && Random.Range(0, 100) < 10 + defense.Throwing - runner[0].Status.Run) {
                        tmp = -2;
                        ballRoot.Add(5);
                        runner.RemoveAt(1);
                    }
                    break;
                case 13:
                    if ((Random.Range(0, 100) < 60 + meter - 70) || meter >= 80) {
                        tmp = 1;
                        runner.RemoveAt(1);
                        ballRoot.Add(2);
                    } else if (meter >= 70 && meter < 80 && Random.Range(0, 100) < 10 + defense.Throwing - runner[0].Status.Run) {
                        tmp = -2;
                        ballRoot.Add(2);
                        runner.RemoveAt(1);
                    }
                    break;
                case 23:
                    if ((Random.Range(0, 100) < 60 + meter - 70) || meter >= 80) {
                        tmp = 1;
                        runner.RemoveAt(1);
                        // The trailing runner from second also reaches third, except on a fly to
                        // 7.
                        if (ballRoot[0] != 7)
                            runner[0].Bag = RUNNER.Third;
                        ballRoot.Add(2);
                    } else if (meter >= 70 && meter < 80 && Random.Range(0, 100) < 10 + defense.Throwing - runner[0].Status.Run) {
                        tmp = -2;
                        if (ballRoot[0] != 7)
                            runner[0].Bag = RUNNER.Third;
                        ballRoot.Add(2);
                        runner.RemoveAt(1);
                    }
                    break;
            }
        } else if (runner.Count == 3) {
            if ((Random.Range(0, 100) < 60 + meter - 70) || meter >= 80) {
                tmp = 1;
                runner.RemoveAt(2);
                if (ballRoot[0] != 7)
                    runner[1].Bag = RUNNER.Third;
                ballRoot.Add(2);
            } else if (meter >= 70 && meter < 80 && Random.Range(0, 100) < 10 + defense.Throwing - runner[0].Status.Run) {
                tmp = -2;
                if (ballRoot[0] != 7)
                    runner[1].Bag = RUNNER.Third;
                ballRoot.Add(2);
                runner.RemoveAt(2);
            }
        }
        return tmp;
    }

    /// <summary>
    /// The chance is 70 plus three times log2 of the runner's Run, minus three times log2 of the
    /// catcher's Throwing; it is 20 lower for third, and a flat 2 for home. Orders 18 and 8 take 15
    /// more off. Example: Run 64 against Throwing 32 gives 70 + 18 - 15 = 73 percent for second.
    /// </summary>
    private static bool setSteal(Runner runner, int stealBase, float throwing) {
        float stealRate = 70 + Mathf.Log(runner.Status.Run, 2) * 3 - Mathf.Log(throwing, 2) * 3;
        stealRate += stealBase == 2 ? 0 : -20;
        // Home steals ignore the ratings; under order 8 or 18 the rate drops below zero, so they
        // never succeed.
        stealRate = stealBase == 4 ? 2 : stealRate;
        if (Game._currentOrder == 18)
            stealRate -= 15;
        else if (Game._currentOrder == 8)
            stealRate -= 15;
        return Random.Range(0, 100) < stealRate ? true : false;
    }

    /// <summary>
    /// Removes the runner who was caught, chosen the same way as in steal, while the others take
    /// the base they were running to. With first and second the lead runner is out and the trailing
    /// runner ends on second.
    /// </summary>
    private static void missSteal(List<Runner> runner) {
        if (runner.Count == 1) {
            runner.RemoveAt(0);
        } else if (runner.Count == 2) {
            switch (runner[0].Bag * 10 + runner[1].Bag) {
                case 12:
                    runner[0].Bag = RUNNER.Second;
                    runner.RemoveAt(1);
                    break;
                case 13:
                    // With first and third only the runner from first was stealing, so the runner
                    // on third keeps his base.
                    runner.RemoveAt(0);
                    break;
                case 23:
                    runner.RemoveAt(1);
                    runner[0].Bag = RUNNER.Third;
                    break;
            }
        } else if (runner.Count == 3) {
            runner.RemoveAt(2);
            runner[1].Bag = RUNNER.Third;
            runner[0].Bag = RUNNER.Second;
        }
    }

    /// <summary>
    /// Advances the stealer and the runners behind him; a runner reaching home scores and is
    /// removed. With first and third only the runner from first moves.
    /// </summary>
    private static int successSteal(List<Runner> runner) {
        int tmp = 0;
        if (runner.Count == 1) {
            runner[0].Bag += 1;
            if (runner[0].Bag >= RUNNER.Third + 1) {
                tmp++;
                runner.RemoveAt(0);
            }
        } else if (runner.Count == 2) {
            switch (runner[0].Bag * 10 + runner[1].Bag) {
                case 12:
                    runner[0].Bag = RUNNER.Second;
                    runner[1].Bag = RUNNER.Third;
                    break;
                case 13:
                    runner[0].Bag = RUNNER.Second;
                    break;
                case 23:
                    tmp++;
                    runner.RemoveAt(1);
                    runner[0].Bag = RUNNER.Third;
                    break;
            }
        } else if (runner.Count == 3) {
            // Bases loaded means a steal of home; the lead run counts and the others move up.
            tmp++;
            runner.RemoveAt(2);
            runner[1].Bag = RUNNER.Third;
            runner[0].Bag = RUNNER.Second;
        }
        return tmp;
    }

    /// <summary>
    /// Hit types for baseHit and setHitRunner. SINGLE and DOUBLE equal RUNNER.First and
    /// RUNNER.Second, and setHitRunner relies on that when it places the batter.
    /// </summary>
    public static class HIT {
        public const int INFIELD = 0;
        public const int DEFLECTED = 5;
        public const int SINGLE = 1;
        public const int DOUBLE = 2;
        public const int TRIPLE = 3;
        public const int HOMERUN = 4;
    }

    /// <summary>
    /// Base numbers for Runner.Bag. Runner lists stay sorted by these values, and a value above
    /// Third marks a runner who has scored.
    /// </summary>
    public static class RUNNER {
        public const int First = 1;
        public const int Second = 2;
        public const int Third = 3;
    }
}
