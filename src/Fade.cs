/*
 * Draws a full-screen texture whose alpha changes by fadeDir * fadeSpeed per second, clamped to
 * 0..1, so from alpha 1 at speed 0.8 it fades out in about 1.25 s. The static backgroundColor
 * picks the texture, and beginFade sets the direction and returns fadeSpeed.
 */
using UnityEngine;

public class Fade : MonoBehaviour
{

		public Texture2D textureFadeOff;
		public Texture2D backgroundRed;
		public Texture2D backgroundGreen;
		public Texture2D backgroundBlue;
		public float fadeSpeed = 0.8f;
		/// <summary>
		/// GUI draws lower depth values on top, so −1000 keeps the fade over other GUI.
		/// </summary>
		private int drawDepth = -1000;
		public static int backgroundColor = 0;
		private float alpha = 1.0f;
		private int fadeDir = -1;        

		void OnGUI () {    
				// OnGUI can run several times a frame, so alpha moves only on the repaint event.
				if (Event.current.type == EventType.Repaint) {
						alpha += fadeDir * fadeSpeed * Time.deltaTime;    
						alpha = Mathf.Clamp01(alpha);    
				}

				GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);  
				GUI.depth = drawDepth;
				// Values other than 0 to 3 draw nothing.
				switch(backgroundColor){
					case 0:
						GUI.DrawTexture(new Rect (0, 0, Screen.width, Screen.height), textureFadeOff);
					break;
					case 1:
						GUI.DrawTexture(new Rect (0, 0, Screen.width, Screen.height), backgroundRed);
					break;
					case 2:
						GUI.DrawTexture(new Rect (0, 0, Screen.width, Screen.height), backgroundGreen);
					break;
					case 3:
						GUI.DrawTexture(new Rect (0, 0, Screen.width, Screen.height), backgroundBlue);
					break;
				}
		}

		public float beginFade(int direction) {        
				fadeDir = direction;        
				return fadeSpeed;  
		}

		void OnLevelLoad() {        
				beginFade(-1); 
		}

}
