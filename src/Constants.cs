/*
 * Holds static race and car settings that any script can read or change without a reference. The
 * values last for the process across scene loads but are not saved to PlayerPrefs.
 */
using UnityEngine;

public static class Constants {

	public static Vector3 positionCar;
	public static float rotationCarx;
	public static float rotationCary;
	public static float rotationCarz;
	
	public static int position = 0;
	public static int presentCar = 0;
	public static int Damage = 0;
	public static float musicVolume = 1.0f;
	public static float soundVolume = 1.0f;	

	public static int NoOfOpponents = 0;
	public static int difficultyLevel = 0;
	
	public static bool NosPressed = false;
	
	public static int NoOfLaps = 2;
	
	public static int Points = 0;
}
