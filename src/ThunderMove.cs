/*
 * Drifts an object along moveVelocity and reverses it at camera-bound triggers, unless isFire is
 * set, in which case those triggers destroy it.
 */
using UnityEngine;

public class ThunderMove : MonoBehaviour
{
    private Vector3 velocity = Vector3.zero;
    public Vector3 moveVelocity;
    public bool moveForward = true;
    public float speed = 0.1f;
    public bool isFire;

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (isFire)
        {
            if (collider.name.IndexOf("ColliderMaxCamera") >= 0 || collider.name.IndexOf("ColliderCamera") >= 0 )
            {
                Destroy(this.gameObject);
            }
        } 
        else
        {
            // Non-fire objects bounce: entering the far bound turns acceleration backward, and the
            // near bound turns it forward again.
            if (collider.name.IndexOf("ColliderMaxCamera") >= 0 )
            {
                moveForward = false;
            }
            else if ( collider.name.IndexOf("ColliderCamera") >= 0)
            {
                moveForward = true;
            }
        }
       
    }



    private void FixedUpdate()
    {
        if (moveForward)
        {
            // Velocity accumulates each step, so a reversal first slows the object before it moves
            // back; with moveVelocity (0.02,0,0) and speed 0.1, the cap is reached after five
            // steps.
            velocity += moveVelocity;
        }
        else
        {
            velocity -= moveVelocity;
        }
        
        // giới hạn tốc độ di chuyển của mục tiêu càng lúc càng nhanh
        velocity = Vector3.ClampMagnitude(velocity, speed);
        transform.position += velocity;
    }

}
