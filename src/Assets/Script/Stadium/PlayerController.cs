using UnityEngine;

public class PlayerController : MonoBehaviour {

    public GameAnimation gameAnim;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    public void eventThrowBall() {
        gameAnim.throwBall();
    }

    public void eventBatterReady() {
        gameAnim.startBatting();
    }

    public void eventHit() {
        gameAnim.hitBall();
    }

}
