/*
 * Moves the object every physics step by a velocity that accumulates moveVelocity but is clamped
 * to length speed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GoldMove : MonoBehaviour 
{
	public Vector3 moveVelocity;
	Vector3 velocity = Vector3.zero;
	//移動速度
	public float speed = 0.1f;

    void FixedUpdate () {
		//每幀設定移動量
		velocity += moveVelocity;
		//設定移動量群組移動上限為speed
		velocity = Vector3.ClampMagnitude(velocity,speed);
		//依照每幀造成得位移量進行移動
		transform.position += velocity;
	}
	
  
}
