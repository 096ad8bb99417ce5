using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Ranks this car against the player by progress along the checkpoint objects in cams, counting
/// laps per car.
/// </summary>
public class OpponentCars : MonoBehaviour {

	private int[] position;						// Represents powition of each car
						
	public GameObject[] totalAICars;				// total ai Cars
	public GameObject[] cams;						// cams game object
	public GameObject[] AIcars;						// Represents AI cars game objects
	private float[] camsDistance;					// Represents cameras disance
	
	private int[] AICarsAssignedCameras;     	    // Represents which camera is assigned to AICar, so that cars are within the cameras. 
	private int[] CarsLaps;							// Represents lap completion for each car
	private float[] CarsDistance;					// Represents distance of each car
													// CarsDistance = camsDistance[AICarsAssignedCameras] * AICarsAssignedCameras + total distance of distance between AICars and AICarsAssignedCameras + (CarsLaps * totalLapDistance)
	private float CarsMinimumDistance;				// Minimum distance of player car. If this value decreases beyond particular, thetn wrong way indicator gets up. 
	private float lapDistance = 10000f;				// One laps consists of 10 cameras. This represents lap distance covered by one camera
	private float totalLapDistance;					// Total Lap distance.
	
	private float[] distanceFromCamera1Old;			// distance btw camera and AI Car where CarAssigned Camera is called 1
	private float[] distanceFromCamera2Old;			// distance btw camera and AI Car where CarAssigned Camera is called 2
	private float[] distanceFromCamera1new;			// distance btw camera and AI Car where CarAssigned Camera is called 1
	private float[] distanceFromCamera2new;			// distance btw camera and AI Car where CarAssigned Camera is called 2
	
	private bool decreaseTimeScale;					// decrease time scale if game is over
	private int Damage = 0;							// damage taken by player car
	private string GameOverReason;					// reason of game over

	private int totalLaps;							// total number of laps
	private bool gameOver = false;					// Is game over
	private Text lapsDone;							// laps label, found in Start: the engine allows no scene lookup in a constructor
	private bool gamestart;							// game has started
	private float timeTillGameStart;				// current time. Wrong way indicator would get activated after 10 seconds since start time
	private bool wrongWayActivate;					// is wrong way indicator activated
	private bool ButtonTriggered = false;			//was nos button pressed
	public int MyPosition = 0;						// my position in the race


	
	void Start () {

		lapsDone = GameObject.FindWithTag("Lap").GetComponent<Text>();
		StartCoroutine (settingValues ());
	}
	
	

	/// <summary>
	/// Setup runs 0.1 s after Start. Until CarsDistance is allocated here, Update skips the
	/// ranking. AIcars needs at least two slots from the Inspector, since slots 0 and 1 are
	/// overwritten.
	/// </summary>
	IEnumerator settingValues () {


		yield return new WaitForSeconds (0.1f);

		Time.timeScale = 1f;

		int i = 0;

		gameOver = false;
		decreaseTimeScale = false;

		AIcars [0] = this.gameObject;
		AIcars [1] = GameObject.FindWithTag ("Player");
		totalAICars [0] = AIcars [1];


		
		position = new int[AIcars.Length];
		AICarsAssignedCameras = new int[AIcars.Length];
		CarsLaps = new int[AIcars.Length];
		camsDistance = new float[cams.Length];
		camsDistance [0] = 0f;
		CarsDistance = new float[AIcars.Length];
		
		distanceFromCamera1Old = new float[AICarsAssignedCameras.Length];
		distanceFromCamera2Old = new float[AICarsAssignedCameras.Length];
		distanceFromCamera1new = new float[AICarsAssignedCameras.Length];
		distanceFromCamera2new = new float[AICarsAssignedCameras.Length];
		
		// Every car starts on checkpoint 0 with old and new distances equal, so the first
		// comparison measures only real movement.
		for (i = 0; i < AICarsAssignedCameras.Length; i++) {
			
			AICarsAssignedCameras [i] = 0;
			CarsLaps [i] = 0;
			
			
			distanceFromCamera1Old [i] = Vector3.Distance (cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);
			distanceFromCamera2Old [i] = Vector3.Distance (cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);
			distanceFromCamera1new [i] = Vector3.Distance (cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);
			distanceFromCamera2new [i] = Vector3.Distance (cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);
		}

		float distance = 0f;
		// With n checkpoints a lap is (n-1) * 10000, for example 90000 for 10 checkpoints. Every
		// checkpoint but the first weighs 1000.
		for (i = 0; i < cams.Length-1; i++) {
			distance = distance + lapDistance;
			camsDistance[i + 1] = 1000f;
		}
		totalLapDistance = distance;
		
		timeTillGameStart = Time.realtimeSinceStartup;
		ButtonTriggered = false;
		CarsMinimumDistance = -5f;
		
	}

	// Update is called once per frame
	void Update () {
		
		if (!gameOver && CarsDistance != null) {
			for (int i = 0; i < CarsDistance.Length; i++) {
				
				// Progress is laps * lap length + 1000 * checkpoint index - distance to that
				// checkpoint. With 10 checkpoints, lap 1, checkpoint 3 and 40 units away gives
				// 90000 + 3000 - 40 = 92960.
				CarsDistance [i] = CarsLaps [i] * totalLapDistance + camsDistance [AICarsAssignedCameras [i]] * AICarsAssignedCameras [i] - Vector3.Distance (cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);
				distanceFromCamera1new [i] = Vector3.Distance (cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);

				// The checkpoint after the last one is checkpoint 0, which closes the loop.
				if (AICarsAssignedCameras [i] < cams.Length-1) {
					distanceFromCamera2new [i] = Vector3.Distance (cams [AICarsAssignedCameras [i] + 1].transform.position, AIcars [i].transform.position);
				} else {
					distanceFromCamera2new [i] = Vector3.Distance (cams [0].transform.position, AIcars [i].transform.position);
				}
				
				// A car advances only when it moves away from its checkpoint, moves toward the
				// next one, and is still within 150 units of the checkpoint it is leaving. Passing
				// the last checkpoint wraps to 0 and counts a lap.
				if (distanceFromCamera1new [i] > distanceFromCamera1Old [i] && distanceFromCamera2new [i] < distanceFromCamera2Old [i] && Vector3.Distance (cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position) < 150f) {
					if (AICarsAssignedCameras [i] < cams.Length-1) {
						AICarsAssignedCameras [i]++;
					} else {
						AICarsAssignedCameras [i] = 0;
						CarsLaps [i]++;
					}
				}
				
				distanceFromCamera2Old [i] = distanceFromCamera2new [i];
				distanceFromCamera1Old [i] = distanceFromCamera1new [i];
				
			}
			
			
			
			
			float[] CarsDistanceSort = new float[CarsDistance.Length];
			
			for (int i = 0; i < CarsDistanceSort.Length; i++) {
				
				CarsDistanceSort [i] = CarsDistance [i];
			}
			
			
			// Sorts the copy in descending order, so index 0 holds the car furthest along.
			for (int write = 0; write < CarsDistanceSort.Length - 1; write++) {
				
				
				for (int sort = write + 1; sort < CarsDistanceSort.Length; sort++) {
					
					if (CarsDistanceSort [write] < CarsDistanceSort [sort]) {
						float temp = CarsDistanceSort[write];
						CarsDistanceSort[write] = CarsDistanceSort[sort];
						CarsDistanceSort[sort] = temp;
					}
				}
			}

			// position[z] receives the index of the car ranked z-th. With equal distances, the
			// later car index overwrites the earlier one. Car 0 is this car.
			for (int i = 0; i < CarsDistanceSort.Length; i++) {

				for (int z = 0; z < CarsDistanceSort.Length; z++) {
					
					if (CarsDistance [i] == CarsDistanceSort [z]) {

						position [z] = i;

						if (i == 0) {
							MyPosition = z + 1;
						}
						
					}
					
				}
				
			}

		}

		// The wrong-way indicator becomes usable 10 real-time seconds after setup. Real time keeps
		// counting whatever Time.timeScale is.
		if (!wrongWayActivate && (Time.realtimeSinceStartup - timeTillGameStart) > 10) {
			
			wrongWayActivate = true;
		}
	}
}
