using UnityEngine;

/// <summary>
/// Turns the player's car about its up axis by Control's Steering message (-1 to 1).
/// </summary>
public class CarSteering : MonoBehaviour 
{
	public float TurnRate = 60.0f;	// degrees per second at full steering

	void Steering(float steering)
	{
		transform.Rotate(0, steering * TurnRate * Time.deltaTime, 0);
	}
}
