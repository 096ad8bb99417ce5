using UnityEngine;

/// <summary>
/// Loading scenes (levels 1 and 3): hand on to the next level, the race (2) or the main menu (0).
/// </summary>
public class Loading : MonoBehaviour 
{
	public int nextLevel;

	void Start ()
	{
		Application.LoadLevel(nextLevel);
	}
}
