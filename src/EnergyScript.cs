/*
 * Sets the attached Text's font to one thirtieth of the shorter screen side, e.g. 1080 / 30 = 36.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnergyScript : MonoBehaviour
{

		// Use this for initialization
		void Start ()
		{
				GetComponent<Text> ().fontSize = Mathf.Min (Screen.height, Screen.width) / 30;
		}
}
