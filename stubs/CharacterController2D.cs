// Replacement for the outside 2D character controller that PlayerAction, EnemyControl and
// BossScript drive, written from its callers: move stops at non-trigger colliders.
using System;
using System.Linq;
using UnityEngine;

public class CharacterController2D : MonoBehaviour
{
    public event Action<RaycastHit2D> onControllerCollidedEvent;
    public event Action<Collider2D> onTriggerEnterEvent;
    public event Action<Collider2D> onTriggerExitEvent;
    public Vector3 velocity;
    public bool isGrounded;

    void OnTriggerEnter2D(Collider2D col)
    {
        onTriggerEnterEvent?.Invoke(col);
    }

    void OnTriggerExit2D(Collider2D col)
    {
        onTriggerExitEvent?.Invoke(col);
    }

    // Moves by delta, x first, then y, stopping at the ground below and walls to either side.
    public void move(Vector3 deltaMovement)
    {
        BoxCollider2D own = GetComponent<BoxCollider2D>();
        BoxCollider2D[] solids = Engine.Solids().Where(c => c.gameObject != gameObject).ToArray();
        float dx = deltaMovement.x, dy = deltaMovement.y;
        Box me = own.bounds;
        foreach (BoxCollider2D solid in solids)
        {
            Box o = solid.bounds;
            if (me.minY < o.maxY - 1e-4f && o.minY < me.maxY - 1e-4f)
            {
                if (dx > 0 && me.maxX <= o.minX + 1e-4f && me.maxX + dx > o.minX)
                {
                    dx = o.minX - me.maxX;
                    Collided(new Vector2(-1, 0));
                }
                else if (dx < 0 && me.minX >= o.maxX - 1e-4f && me.minX + dx < o.maxX)
                {
                    dx = o.maxX - me.minX;
                    Collided(new Vector2(1, 0));
                }
            }
        }
        me.minX += dx;
        me.maxX += dx;
        isGrounded = false;
        foreach (BoxCollider2D solid in solids)
        {
            Box o = solid.bounds;
            // A box whose middle stands above the solid's top rests on that top.
            if (dy <= 0 && me.minX < o.maxX && o.minX < me.maxX && (me.minY + me.maxY) / 2 > o.maxY && me.minY + dy <= o.maxY + 1e-4f)
            {
                dy = o.maxY - me.minY;
                isGrounded = true;
                Collided(new Vector2(0, 1));
            }
        }
        transform.position += new Vector3(dx, dy, 0);
        // Standing on a top is not motion: the lift onto it gives no upward speed.
        velocity = new Vector3(dx, isGrounded ? 0 : dy, 0) * (1f / Time.deltaTime);
    }

    void Collided(Vector2 normal)
    {
        onControllerCollidedEvent?.Invoke(new RaycastHit2D { normal = normal });
    }
}
