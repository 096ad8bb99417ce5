using UnityEngine;

/// <summary>
/// Race camera (tagged "main"): follows the car that PlayerCarsMgt hands it through selectCar, at a
/// fixed offset.
/// </summary>
public class CameraFollow : MonoBehaviour 
{
	public Vector3 offset = new Vector3(0f, 3f, -6f);
	private GameObject myCar;

	void selectCar(GameObject car)
	{
		myCar = car;
	}

	void LateUpdate ()
	{
		if(myCar)
		{
			transform.position = myCar.transform.position + offset;
		}
	}
}
