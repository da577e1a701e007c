/*
 * Two seconds after this object starts, sets the saved "First" preference to 0 and quits the
 * application.
 */
using UnityEngine;
using System.Collections;

public class BackScreen : MonoBehaviour
{
    void Start()
    {
        StartCoroutine(Exit());
    }
    IEnumerator Exit()
    {
        yield return new WaitForSeconds(2f);
        PlayerPrefs.SetInt("First", 0);
        Application.Quit();
    }
}
