/*
 * Drives the on-field animation of one pitch from a precomputed GameLog. startPitch stores the log
 * and places the ball in the pitcher's hand, throwBall launches it toward one of two catcher
 * targets, and hitBall redirects it according to the log's BallType and Defense. Update makes the
 * batter swing once the ball comes within one unit of him, and calls endPlay when the ball's
 * Rigidbody sleeps after being renamed away from "throwBall". endPlay resets the ball to the
 * pitcher, idles the fielders and hands the log back to Game through setCurrentGameStatus. The
 * player, playerAnim, playerCollider and errorImg arrays share one index scheme in which the
 * Defense number picks a fielder directly, so they must line up.
 */
using UnityEngine;
using System.Collections;

public class GameAnimation: MonoBehaviour
{
    public Game game; 
    public BallShoot ballShoot; //ボール飛行スクリプト
    public GameObject ball;     //ボールオブジェクト
    public Rigidbody ballRigidbody;
    public GameObject[] player; //プレイヤー1投手2捕手345
    public Animator[] playerAnim;   //プレイヤーアニメ

    public Collider[] playerCollider;

    public GameObject[] errorImg;
    //throw用
    public GameObject cathcerGlobe;
    public GameObject cathcerGlobe2;    //キャッチャー用
    //hit用
    public GameObject[] homerunTarget; 
    public GameObject[] tripleTarget;  
    public GameObject[] doubleTarget;  
    public GameObject[] singleTarget;
    public GameObject[] groundTarget;

    private GameLog _gameLog;

    /// <summary>
    /// Set by throwBall and cleared by endPlay; while it is true, Update checks the batter's
    /// distance to the ball every frame.
    /// </summary>
    private bool throwBallFlg = false;
    /// <summary>
    /// Latch that lets startSwing act only once per pitch, until endPlay clears it.
    /// </summary>
    private bool swingFlg = false;

    /// <summary>
    /// Handle from startPitch, kept so endPlay can stop the forced-end coroutine if it is still
    /// running.
    /// </summary>
    Coroutine endCoroutine;

    /// <summary>
    /// Force multiplier for the pitch: the offset to the catcher target times this times
    /// _gameSpeed, so a 10-unit offset at speed 2 gives 3000.
    /// </summary>
    float _speed = 150;
    /// <summary>
    /// Playback speed, kept at 1 or 2 by startPitch; it scales animator speeds, pitch force, normal
    /// grounders and the error delay.
    /// </summary>
    int _gameSpeed = 1;

    private void Update()
    {
        if(throwBallFlg)
        {
            //打者とボールの位置が近づいたら振る
            float dis = (player[0].transform.position - ball.transform.position).sqrMagnitude;
            // sqrMagnitude avoids a square root, and comparing it with 1 still means a distance of
            // at most one unit.
            if (dis <= 1f)
            {
                startSwing();
            }
        }

        //ボールが止まったらアウトカムを実行
        if(ballRigidbody.IsSleeping() && ball.name != "throwBall")
        {
            // The name check keeps this from firing while the ball rests in the pitcher's hand,
            // because endPlay resets the name to "throwBall"; once a pitch or hit renames the
            // ball, the first frame its body sleeps ends the play.
            endPlay();
        }
    }

    //1球終わり
    public void endPlay()
    {
        //強制終了処理がある場合、中止
        if(endCoroutine != null)
        {
            // Stopped first so the forced-end coroutine cannot run after the play has already been
            // wrapped up.
            StopCoroutine(endCoroutine);
        }
        //悪送球
        if(_gameLog.BattingResult.Contains("悪送球"))
        {
            // A throwing error (悪送球) shows the logged fielder's error marker through error().
            error();
        }
        throwBallFlg = false;
        swingFlg = false;

        ballRigidbody.velocity = Vector3.zero;
        ball.SetActive(false);
        // Reparenting to the pitcher lets startPitch place the ball with a local position in the
        // pitcher's hand.
        ball.transform.SetParent(player[1].transform);
        ballRigidbody.useGravity = false;
        // Resetting the name before initDefense matters: initDefense idles a catcher fielder only
        // while the name differs from "throwBall", and Update stops treating the ball as in play.
        ball.name = "throwBall";
        initDefense();

        // Runs last, so Game receives the log only after the field has been reset.
        StartCoroutine(game.setCurrentGameStatus(_gameLog)); 
    }

    //1球開始
    public void startPitch(int gameSpeed, GameLog gameLog, int pitcherHand)
    {
        // Clamps any speed to 1 or 2; for example 0 gives 1 and 3 gives 2.
        _gameSpeed = gameSpeed < 2 ? 1 : 2;
        playerAnim[1].SetTrigger("onStartPitch");
        playerAnim[1].speed = _gameSpeed;
        if (pitcherHand == GameSimulater.HAND.Right)
        {
            // Hand-placed offsets for the ball relative to the pitcher, which differ by the
            // pitcher's throwing hand.
            ball.transform.localPosition = new Vector3(0.38f, 1.337f, 2.36f);
        }
        else
        {
            ball.transform.localPosition = new Vector3(0.74f, 1.34f, 1.85f);            
        }
        _gameLog = gameLog;

        endCoroutine = StartCoroutine(forceEnd());
    }

    //スピードアップ時の無理矢理終了処理
    IEnumerator forceEnd()
    {
        yield break;
    }

    
    //バッティングアニメーション
    public void startBatting()
    {
        // Orders 6 and 10 are treated as bunts here and throughout this class, and order 7 as a
        // steal.
        if(Game._currentOrder == 6 || Game._currentOrder == 10)
        {
            playerAnim[0].SetTrigger("onStartBunt"); //バッター
        }
        else
        {
            playerAnim[0].SetTrigger("onStartBatting"); //バッター
        }
        playerAnim[0].speed = _gameSpeed;
        // Only indices 3 and up get the defense-start trigger; the batter, pitcher and catcher
        // keep their own animations.
        for (int i = 0; i < playerAnim.Length; i++)
        {
            if (i >= 3)
            {
                playerAnim[i].SetTrigger("onStartDefense");
                playerAnim[i].speed = _gameSpeed;
            }
        }
    }

    //スイング フォーク以外
    public void startSwing()
    {
        if (!swingFlg)
        {
            swingFlg = !swingFlg;
            if (Game._currentOrder == 6 || Game._currentOrder == 10)
            {
                // Bunts play no swing animation here, because startBatting already started the
                // bunt.
                return;
            }
            else if(_gameLog.BattingResult.Contains("四球") || Game._currentOrder == 7)
            {
                // On a walk or a steal, the batter takes the pitch and the catcher plays a ground
                // catch.
                playerAnim[0].SetTrigger("onLooking");
                playerAnim[0].speed = _gameSpeed;
                playerAnim[2].SetTrigger("onGroundCatch");
                playerAnim[2].speed = _gameSpeed;
            }
            else
            {
                playerAnim[0].SetTrigger("onStartSwing");
                playerAnim[0].speed = _gameSpeed;
            }
        }    
    }   

    //投球
    public void throwBall()
    {
        throwBallFlg = true;
        //投球開始
        ball.SetActive(true);
        Vector3 dirForce;

        // Walks, strikeouts and half of swinging misses aim at the second catcher target
        // (Random.Range(0, 2) returns 0 or 1); all other pitches aim at the first.
        if (_gameLog.BattingResult.Contains("四球") || _gameLog.BattingResult.Contains("三振") || (_gameLog.BattingResult.Contains("空振り")&& 0 < Random.Range(0, 2)))
        {
            ball.name = _gameLog.BattingResult.Contains("四球") ? "fourBall" : "strikeout";
            // The force grows with the distance to the glove, so a farther target gives a faster
            // ball.
            dirForce = ((cathcerGlobe2.transform.position - ball.transform.position) * _speed * _gameSpeed);
        }
        else
        {
            dirForce = ((cathcerGlobe.transform.position - ball.transform.position) * _speed * _gameSpeed);

            // Only swinging misses that lost the coin flip can reach this check, since strikeouts
            // took the branch above; they are still named strikeout.
            if (_gameLog.BattingResult.Contains("三振") || _gameLog.BattingResult.Contains("空振り"))
            {
                ball.name = "strikeout";
            }
            else if (Game._currentOrder == 6 || Game._currentOrder == 10)
            {
                ball.name = "bunt";
            }
            else if(Game._currentOrder == 7)
            {
                ball.name = "steal";
            }
            // The throwing sound plays only in this branch.
            AudioManager.Instance.PlaySE("throwing");
        }
        ballRigidbody.AddForce(dirForce);
    }
    public void fourBall()
    {
        // Turns gravity on so the pitched ball drops; endPlay turns it off again.
        ballRigidbody.useGravity = true;
    }
    bool isFumble(string result)
    {
        // Both an error (エラー) and a dropped ball (落球) count as a fumble.
        if(result.Contains("エラー") || result.Contains("落球"))
        {
            return true;
        }
        return false;
    }

    //エラー用 ボールは見えない
    public void error()
    {
        // Shows the fielder's error marker after 0.15 s divided by speed, so 0.075 s at speed 2;
        // errorImg is indexed by the Defense number.
        StartCoroutine(DelayMethod(0.15f/_gameSpeed, () => {
            errorImg[_gameLog.Defense].SetActive(true);
        }));

        // A ball that hitBall already renamed "error" keeps its velocity; otherwise the velocity
        // is multiplied by 1.4 at normal speed or halved at double speed.
        if(_gameLog.BattingResult.Contains("エラー") && ball.name != "error")
        {
            if(_gameSpeed == 1)
            {
                ballRigidbody.velocity *= 1.4f;
                print("ksk");
            }
            else
            {
                ballRigidbody.velocity *= 0.5f;
            }
        }
    }

    void Shoot(Vector3 i_targetPosition,float i_time)
    {
        // Hands the target and flight time to BallShoot, which moves the given ball and Rigidbody.
        ballShoot.Shoot(i_targetPosition, i_time, ball, ballRigidbody);
    }


    // 打击动作
    public void hitBall()
    {
        // Strikeouts and swinging misses only play the swing sound in the else branch; every other
        // result redirects the ball.
        if(!_gameLog.BattingResult.Contains("三振") && !_gameLog.BattingResult.Contains("空振り"))
        {
            ballRigidbody.velocity = Vector3.zero;
            // Stopping the pitch and parenting the ball to the batter makes the hit start from the
            // batter's side.
            ball.transform.SetParent(player[0].transform);
            ballRigidbody.useGravity = true;

            // Naming the ball after the fielding number also arms Update's rest check, which
            // ignores a ball named "throwBall".
            ball.name = _gameLog.Defense.ToString();

            // BallType 0 is a grounder, 1 a fly, 2 a single, 3 a double, 4 a triple and any other
            // value a home run.
            if (_gameLog.BallType == 0)
            {
                // ゴロ
                float power = 95f;
                // Bunts roll with a fixed force: 50 for a failed bunt, 35 otherwise.
                if (Game._currentOrder == 6 || Game._currentOrder == 10)
                {
                    AudioManager.Instance.PlaySE("bunt");
                    // バント
                    if (_gameLog.BattingResult.Contains("バント失敗"))
                    {
                        power = 50f;
                    }
                    else
                    {
                        power = 35f;
                    }
                }
                else
                {
                    // Grounder hits (安打) are slowed by fielder. Defense 4 or 6 gives 95/1.8 ≈
                    // 52.8, other fielders above 2 give 95/2.3 ≈ 41.3, the pitcher gets 95/2.5 =
                    // 38 and the catcher keeps 95. None of these scale with speed.
                    if (_gameLog.BattingResult.Contains("安打"))
                    {
                        AudioManager.Instance.PlaySE("bunt");
                        // ゲッツー
                        if(_gameLog.Defense != 2 && _gameLog.Defense != 1)
                            {power /= (_gameLog.Defense == 4 || _gameLog.Defense == 6) ? 1.8f : 2.3f;}
                        // センター返し
                        else if(_gameLog.Defense == 1)
                            {power /= 2.5f;}
                    }
                    else
                    {
                        // Ordinary grounders use a force of 95 at speed 1 and 190 at speed 2.
                        AudioManager.Instance.PlaySE("hit");
                        // 普通
                        power *= _gameSpeed;
                    }
                }

                // groundTarget is indexed by Defense minus 1, so fielder 1 uses element 0.
                Vector3 dirForce = (groundTarget[_gameLog.Defense - 1].transform.position - ball.transform.position) * power;
                ballRigidbody.AddForce(dirForce);

                //自分の直線上なら
                if (!_gameLog.BattingResult.Contains("安打") && (!(Game._currentOrder == 6 || Game._currentOrder == 10) || (_gameLog.Defense == 1 && _gameLog.BattingResult.Contains("バント失敗"))))
                {
                    // The fielder plays a ground catch only on outs: non-bunt grounders, or a
                    // failed bunt fielded by the pitcher.
                    playerAnim[_gameLog.Defense].SetTrigger("onGroundCatch");
                    playerAnim[_gameLog.Defense].speed = _gameSpeed;
                    if (isFumble(_gameLog.BattingResult))
                    {
                        //50%でエラー 1倍速のみ
                        if (_gameSpeed == 1 && _gameLog.Defense != 1&&0 < Random.Range(0, 2))
                        {
                            // At normal speed, a non-pitcher fumble becomes an "error" half the
                            // time, which also stops error() from changing the ball's velocity.
                            ball.name = "error";
                        }
                        //すり抜けエラー
                        else
                        {
                            // Otherwise the fielder's collider stops being a trigger; initState
                            // restores it for the next play.
                            playerCollider[_gameLog.Defense].isTrigger = false;
                        }
                    }
                }
            }
            //フライ捕球
            else if (_gameLog.BallType == 1)
            {
                AudioManager.Instance.PlaySE("hit");
                if (Game._currentOrder == 6 || Game._currentOrder == 10)
                {
                    // The ball flies straight to the fielder, taking 1 s on a bunt and 1.5 s
                    // otherwise.
                    Shoot(player[_gameLog.Defense].transform.position, 1f);
                }
                else
                {
                    Shoot(player[_gameLog.Defense].transform.position, 1.5f);
                }
                playerAnim[_gameLog.Defense].SetTrigger("onFlyCatch");
                playerAnim[_gameLog.Defense].speed = _gameSpeed;
                if (isFumble(_gameLog.BattingResult))
                {
                    //すり抜けエラー
                    playerCollider[_gameLog.Defense].isTrigger = false;
                }
            }
            //ヒット
            else if (_gameLog.BallType == 2)
            {
                AudioManager.Instance.PlaySE("hit");
                // Random.Range(0, 10) > 5 holds for 6 to 9, so 4 in 10 singles are pushed along
                // the ground toward singleTarget[Defense - 7], with 1.5 times the force at double
                // speed; the rest are lobbed in 0.9 s.
                if(Random.Range(0,10)>5)
                {
                    //野手とボールの終点が同じところに来る
                    Vector3 dirForce = (singleTarget[_gameLog.Defense - 7].transform.position - ball.transform.position) * 70 * ((_gameSpeed > 1) ? 1.5f : 1f);
                    ballRigidbody.AddForce(dirForce);
                }
                else
                {
                    Vector3 target;
                    // Fielders 7 and 8 use elements 0 and 1; any other fielder falls back to
                    // element 2.
                    if (_gameLog.Defense == 7)
                    {
                        target = singleTarget[0].transform.position;
                    }
                    else if (_gameLog.Defense == 8)
                    {
                        target = singleTarget[1].transform.position;
                    }
                    else
                    {
                        target = singleTarget[2].transform.position;
                    }
                    Shoot(target, 0.9f);
                }
            }
            //ダブル
            else if (_gameLog.BallType == 3)
            {
                AudioManager.Instance.PlaySE("hit");
                Vector3 target;
                if (_gameLog.Defense == 7)
                {
                    // The integer Random.Range excludes its upper bound, so fielder 7 picks
                    // element 0 or 1 and fielder 8 picks element 1 or 2.
                    target = doubleTarget[Random.Range(0, 2)].transform.position;
                }
                else if (_gameLog.Defense == 8)
                {
                    target = doubleTarget[Random.Range(1, 3)].transform.position;
                }
                else
                {
                    target = doubleTarget[2].transform.position;
                }
                Shoot(target, 1f);
            }
            //トリプル
            else if (_gameLog.BallType == 4)
            {
                AudioManager.Instance.PlaySE("hit");
                Vector3 target;
                if (_gameLog.Defense == 7)
                {
                    // Same split as doubles, with a longer 1.7 s flight.
                    target = tripleTarget[Random.Range(0, 2)].transform.position;
                }
                else if (_gameLog.Defense == 8)
                {
                    target = tripleTarget[Random.Range(1, 3)].transform.position;
                }
                else
                {
                    target = tripleTarget[2].transform.position;
                }
                Shoot(target, 1.7f);

            }
            //ホームラン
            else
            {
                AudioManager.Instance.PlaySE("hit");
                Vector3 target;
                if (_gameLog.Defense == 7)
                {
                    target = homerunTarget[Random.Range(0, 2)].transform.position;
                }
                else if (_gameLog.Defense == 8)
                {
                    target = homerunTarget[Random.Range(1, 3)].transform.position;
                }
                else
                {
                    // Home runs to fielders other than 7 and 8 use a fourth target, element 3.
                    target = homerunTarget[3].transform.position;
                }
                Shoot(target, 1.7f);
            }
        }
        else
        {     
            AudioManager.Instance.PlaySE("swing");
        }


    }

    public void catchGroundBall(int defenseNo)
    {
        // Starts the ground-catch animation for the given index at the current speed.
        playerAnim[defenseNo].SetTrigger("onGroundCatch");
        playerAnim[defenseNo].speed = _gameSpeed;
    }

    public void initState()
    {
        playerAnim[0].SetTrigger("onIdelBatter");
        for (int i = 0; i < playerAnim.Length; i++)
        {
            // Index 0 is the batter, so only fielders have their error marker hidden and their
            // collider made a trigger again; errorImg and playerCollider must be at least as long
            // as playerAnim.
            if(i > 0)
            {
                errorImg[i].SetActive(false);
                playerCollider[i].isTrigger = true;
            }
        }
    }
    public void initPitcher(bool skip)
    {
        if(!skip)
        {
            // skip selects a second pitcher idle state.
            playerAnim[1].SetTrigger("onIdelPitcher");
        }
        else
        {
            playerAnim[1].SetTrigger("onIdelPitcher2");
        }
    }


    //ボールが止まった
    public void initDefense()
    {
        //OF,IFの人
        if(_gameLog != null)
        {
            // The null check covers a call made before any pitch has stored a log. The catcher
            // gets the defense idle only when the ball is not named "throwBall", and endPlay has
            // already reset that name before calling this.
            if(_gameLog.Defense == 1 || (_gameLog.Defense == 2 && ball.name != "throwBall"))
            {
                playerAnim[_gameLog.Defense].SetTrigger("onIdelDefense");
            }
        }
        //C
        playerAnim[2].SetTrigger("onIdelCatcher");
        //IFの人
        for (int i = 3; i < playerAnim.Length; i++)
        {
            // Fielders from index 3 on always return to idle.
            playerAnim[i].SetTrigger("onIdelDefense");
        }
    }

    /// <summary>
    /// Waits the given number of seconds, then runs the callback once.
    /// </summary>
    IEnumerator DelayMethod(float waitTime, UnityEngine.Events.UnityAction action)
    {
        yield return new WaitForSeconds(waitTime);
        action();
    }
}
