/*
 * The shorter Shoot overload uses the scene's Physics.gravity.y; the horizontal velocity is just
 * the distance divided by the time.
 */
using UnityEngine;

//ボールを目標地点へ指定時間で届く放物線で飛ばす
public class BallShoot : MonoBehaviour {

    public void Shoot(Vector3 target, float time, GameObject ball, Rigidbody rigidbody) {
        Shoot(target, time, ball, rigidbody, Physics.gravity.y);
    }

    public void Shoot(Vector3 target, float time, GameObject ball, Rigidbody rigidbody, float gravity) {
        Vector3 velocity = (target - ball.transform.position) / time;
        // Example: with time 2 and gravity -9.8, this adds 9.8 upward, which is exactly what
        // gravity takes away over the flight.
        velocity.y -= 0.5f * gravity * time;
        rigidbody.velocity = velocity;
    }
}
