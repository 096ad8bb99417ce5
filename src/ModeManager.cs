/*
 * Sets active each myMode object named like the "myRace" key and deactivates the others.
 * CurrentMode keeps the last match.
 */
using UnityEngine;

public class ModeManager : MonoBehaviour 
{
	public GameObject[] myMode;
	public string CurrentMode;

	void Start ()
	{
		foreach(GameObject go in myMode)
		{
			if(go.name == PlayerPrefs.GetString("myRace"))
			{
				go.SetActive(true);
				CurrentMode = go.name;
			}
			else
			{
				go.SetActive(false);
			}
		}
	}
}
