/*
 * Runs a looping practice animation for one player, chosen by the integer type. OnEnable starts a
 * coroutine for type 1, 2 or 4 unless one is already stored, and OnDisable clears it so the next
 * enable starts fresh. For a type 4 knocker, eventHit sends the ball to a random defender.
 * throwing shoots the ball at the target and hides it just before the flight ends. endPlay stops
 * and hides the ball and sends every defender back to idle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PracticePlayer : MonoBehaviour {

    public Animator myAnimation;
    /// <summary>
    /// The code also handles 4, which is the knocker using animationKnocker and eventHit.
    /// </summary>
    public int type;                  //0 pitcher  1 batter  2 catcher
    public BallShoot ballShoot;
    public Animator baddyAnimation;
    public GameObject ball;
    public GameObject target;
    public Rigidbody ballRigidbody;
    public Animator[] defense;

    /// <summary>
    /// OnEnable only starts a routine while this is null, so one enable never starts a second copy.
    /// </summary>
    IEnumerator routine;
    Vector3 offset = new Vector3(0, 0.25f, 0);

    public void endPlay () {
        ballRigidbody.velocity = Vector3.zero;
        ball.SetActive(false);
        ball.transform.position = new Vector3(transform.position.x, transform.position.y + 0.3f, transform.position.z);
        foreach (Animator a in defense) {
            a.SetTrigger("onIdelDefense");
        }
    }

    void OnEnable() {
        if (routine == null) {
            if (type == 1) {
                myAnimation.SetTrigger("onPracticeBatter");
                routine = animationBatter();
                StartCoroutine(routine);
            } else if (type == 2) {
                // Gravity is switched off here, and FixedUpdate instead adds a quarter of the
                // gravity's y component to the ball every physics step.
                ballRigidbody.useGravity = false;
                routine = animationCatchBall();
                StartCoroutine(routine);
            } else if (type == 4) {
                myAnimation.SetTrigger("onPracticeBatter");
                foreach (Animator a in defense) {
                    a.SetTrigger("onIdelDefense");
                }
                routine = animationKnocker();
                StartCoroutine(routine);
            }
        }
    }
    void OnDisable() {
        routine = null;
    }

    IEnumerator animationBatter () {
        while (true) {
            yield return new WaitForSeconds(Random.Range(1.0f, 2.0f));
            myAnimation.SetTrigger("onStartBatting");
            yield return new WaitForSeconds(Random.Range(1.0f, 1.5f));
            myAnimation.SetTrigger("onStartSwing");
            yield return new WaitForSeconds(Random.Range(0.9f, 2.0f));
            myAnimation.SetTrigger("onPracticeBatter");
        }
    }

    IEnumerator animationKnocker () {
        while (true) {
            yield return new WaitForSeconds(2.0f);
            myAnimation.SetTrigger("onStartBatting");
            yield return new WaitForSeconds(0.5f);
            myAnimation.SetTrigger("onStartSwing");
            yield return new WaitForSeconds(1.0f);
            myAnimation.SetTrigger("onPracticeBatter");
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void eventHit() {
        if (type == 4) {
            ball.SetActive (true);
            ballRigidbody.velocity = Vector3.zero;
            // The integer overload excludes the upper bound, so r is 0 to 6 and defense needs at
            // least seven entries. Indices 4 to 6 get a fly ball and 0 to 3 get a grounder.
            int r = Random.Range (0, 7);
            ball.name = defense[r].name;
            if (r > 3) {
                ballShoot.Shoot (defense[r].gameObject.transform.position,1.5f,ball,ballRigidbody);
                defense[r].SetTrigger("onFlyCatch");
            } else {
                float power = 80;
                // The force is the offset to a point 0.3 below the defender, times 80. A defender
                // 5 units away along x gives a force of 400 on x.
                Vector3 velc = ((defense[r].gameObject.transform.position + new Vector3(0, -0.3f, 0) - ball.transform.position)) * power ;
                ballRigidbody.AddForce (velc);
                defense[r].SetTrigger("onGroundCatch");
            }
        }
    }

    IEnumerator animationCatchBall () {
        // The random start delay lets several catchers begin out of step.
        yield return new WaitForSeconds (Random.Range (0, 2.0f));
        while (true) {
            myAnimation.SetTrigger("onStartCatchBall");
            ball.name = "sub";
            yield return new WaitForSeconds (Random.Range (3.5f,5.5f));
            baddyAnimation.SetTrigger("onStartCatchBall");
            ball.name = "main";
            yield return new WaitForSeconds (Random.Range (3.5f,5.5f));
        }
    }

    public void throwing () {
        ball.transform.position = transform.position + offset;
        ball.SetActive (true);
        float runTime = Random.Range (0.6f, 0.65f);
        ballShoot.Shoot (target.transform.position, runTime, ball, ballRigidbody, Physics.gravity.y / 3.5f);
        StartCoroutine (catching(runTime));
    }

    void FixedUpdate() {
        if (type == 2 && ballRigidbody != null) {
            ballRigidbody.AddForce(0,Physics.gravity.y / 4.0f,0,ForceMode.Acceleration);
        }
    }

    IEnumerator catching (float waitTime) {
        // The ball is hidden 0.02 seconds before the flight time ends. For example, a runTime of
        // 0.62 hides it after 0.60 seconds.
        yield return new WaitForSeconds (waitTime - 0.02f);
        ballRigidbody.velocity = Vector3.zero;
        ball.SetActive (false);
    }
}
