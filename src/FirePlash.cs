/*
 * Flashes a sprite's colour every 0.1 s and removes the object roughly 3 s after its first Update,
 * which requests the delayed Destroy again every frame.
 */
using UnityEngine;
using System.Collections;

public class FirePlash : MonoBehaviour
{

		// Use this for initialization
		void Start ()
		{
				StartCoroutine (CoolAction ());
		}
		
		private void Update ()
		{
				Destroy (this.gameObject, 3f);
		}
				
		void OnTriggerEnter2D (Collider2D col)
		{
				if (col.gameObject.name.IndexOf ("BGCollider") >= 0) {
				}
		}

		IEnumerator CoolAction ()
		{
				while (true) {
						for (int i = 0; i < 20; i++) {
								// Even steps give orange, odd steps divisible by 3 (3, 9, 15)
								// green, the rest white.
								if (i % 2 == 0) {
										GetComponent<SpriteRenderer> ().color = new Color32 (253, 167, 2, 255);
								} else if (i % 3 == 0) {
										GetComponent<SpriteRenderer> ().color = Color.green;
								} else {
										GetComponent<SpriteRenderer> ().color = Color.white;
								}
								yield return new WaitForSeconds (0.1f);
						}

				}
		}
}
