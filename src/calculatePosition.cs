/*
 * Tracks race progress for the player and a chosen set of AI cars, using numbered checkpoint
 * objects tagged "Cams", ranks the cars every frame, and drives the race HUD and the end of the
 * race. Start reads the race type from PlayerPrefs and, unless it is a test race, starts a
 * coroutine that sets opponents, laps and checkpoint count, gathers the cars and labels, and
 * finally sets gamestart. Update does nothing until gamestart is set; then it refreshes the timer
 * and labels, moves each car through checkpoints and laps, sorts the cars by progress, and for the
 * player handles the wrong-way alert and the finish. GameOver stops the tracking and slows time to
 * a halt, and its "RaceOver" reason triggers a one-time payout and result screen through the
 * object named GameManager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class calculatePosition : MonoBehaviour {
	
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
	
	public Text positionLabel;						// Position Display label
	public Text lapsLabel;							// Laps display label
	public Text wrongWay;							// Wrong way alert label
	public Text timer;								// Timer 
    public Text RaceAward;
    public Text Balance;
	
	private float[] distanceFromCamera1Old;			// distance btw camera and AI Car where CarAssigned Camera is called 1
	private float[] distanceFromCamera2Old;			// distance btw camera and AI Car where CarAssigned Camera is called 2
	private float[] distanceFromCamera1new;			// distance btw camera and AI Car where CarAssigned Camera is called 1
	private float[] distanceFromCamera2new;			// distance btw camera and AI Car where CarAssigned Camera is called 2
	
	private bool decreaseTimeScale;					// decrease time scale if game is over
	private int Damage = 0;							// damage taken by player car
	private string GameOverReason;					// reason of game over

	private int totalLaps;							// total number of laps
	private bool gameOver = false;					// Is game over
	private bool gamestart;							// game has started
	private float timeTillGameStart;				// current time. Wrong way indicator would get activated after 10 seconds since start time
	private bool wrongWayActivate;					// is wrong way indicator activated
	private bool ButtonTriggered = false;			//was nos button pressed
	private int size;
	private int camSize;
	public bool isKnockout;
	private float myTime;
	private float minutes;
	private float seconds;
	private float miliseconds;
	private bool isRacOver = false;

	/// <summary>
	/// Setting gameOver freezes the progress and ranking block in Update, decreaseTimeScale starts
	/// the slowdown, and the reason "RaceOver" is what the payout check in Update looks for.
	/// </summary>
	void GameOver(string reason)
	{
		gameOver = true;
		GameOverReason = reason;
		decreaseTimeScale = true;
	}



	// Use this for initialization
	void Start () {

		// For "PR_Test" the coroutine is never started, so gamestart stays false and Update does
		// no work at all.
		if (PlayerPrefs.GetString("myRace") == "PR_Test") {

			return;
		}

        if (PlayerPrefs.GetString("myRace") == "CH_Knockout")
        {
            isKnockout = true;

        }

        


        StartCoroutine (settingValues ());
	}
	
	

	IEnumerator settingValues () {
		

		// Setup runs 0.1 s after Start; until it ends, gamestart is false and Update skips
		// everything.
		yield return new WaitForSeconds (0.1f);

		Time.timeScale = 1f;


        // Each race type fixes opponents, laps and the number of checkpoint slots; camSize must
        // match the number of "Cams" objects in the scene, because it sizes the cams array below.
        if (PlayerPrefs.GetString("myRace") == "CH_Best")
        {
            Constants.NoOfOpponents = 4;
            Constants.NoOfLaps = 2;
            camSize = 4;

        }
        else if (PlayerPrefs.GetString("myRace") == "CH_Knockout")
        {
            Constants.NoOfOpponents = 4;
            Constants.NoOfLaps = 4;
            camSize = 7;

        }
        else if (PlayerPrefs.GetString("myRace") == "CR_1")
        {
            Constants.NoOfOpponents = 1;
            Constants.NoOfLaps = 1;
			camSize = 9;

        }
        else if (PlayerPrefs.GetString("myRace") == "CR_2")
        {
            Constants.NoOfOpponents = 2;
            Constants.NoOfLaps = 2;
			camSize = 9;
        }
        else if (PlayerPrefs.GetString("myRace") == "CR_3")
        {
            Constants.NoOfOpponents = 3;
            Constants.NoOfLaps = 3;
			camSize = 9;
        }

        else if (PlayerPrefs.GetString("myRace") == "PR_Test")
        {
            Constants.NoOfOpponents = 0;
            Constants.NoOfLaps = 0;
        }


        size = Constants.NoOfOpponents;



		cams = new GameObject[camSize];


        foreach(GameObject camPoint in FindObjectsOfType(typeof(GameObject)) as GameObject[])
        {
			if (camPoint.tag == "Cams")
			{

				// Checkpoints are placed by their object name: "1" goes to slot 0, "9" to slot 8.
				// A name that is not a whole number, or one above camSize, makes int.Parse or the
				// array write throw.
				cams[int.Parse(camPoint.name) -1] = camPoint;

			}
			
        }


        Constants.Damage = 0;

        totalAICars = new GameObject[GameObject.FindGameObjectsWithTag("AI").Length];
        
        totalLaps = Constants.NoOfLaps;
        
        gameOver = false;

        decreaseTimeScale = false;
        
        Damage = 0;

        int i = 0;
        
        positionLabel = GameObject.FindWithTag("Pos").GetComponent<Text>();
        lapsLabel = GameObject.FindWithTag("Lap").GetComponent<Text>();
        wrongWay = GameObject.FindWithTag("Alert").GetComponent<Text>();
        RaceAward = GameObject.FindWithTag("award").GetComponent<Text>();
        Balance = GameObject.FindWithTag("balance").GetComponent<Text>();
        
        RaceAward.text = "$ " + PlayerPrefs.GetInt("RaceAward").ToString();
        timer = GameObject.FindWithTag("timer").GetComponent<Text>();

        AIcars = new GameObject[Constants.NoOfOpponents + 1];

        AIcars[0] = GameObject.FindWithTag("Player");

        // Stores the player's starting position in the shared Constants for other scripts.
        Constants.positionCar = AIcars[0].transform.position;


        int j = 0;

        // FindObjectsOfType returns only active objects, as FindGameObjectsWithTag does, so
        // totalAICars holds every active "AI" object.
        foreach(GameObject gameObj in FindObjectsOfType(typeof(GameObject)) as GameObject[])
        {
            if(gameObj.tag == "AI")
            {
                Debug.Log(j);
                
                totalAICars[j] = gameObj;
                
                j++;
            }

        }



        // Opponents are taken from the end of totalAICars in reverse: with 3 opponents among 4 cars,
        // slots 3, 2 and 1; the cars before them are turned off.
        for (i = 0; i < Constants.NoOfOpponents; i++)
        {
            AIcars[i + 1] = totalAICars[totalAICars.Length - (i + 1)];
        }

        
        for (i = 0; i < totalAICars.Length - (AIcars.Length - 1); i++)
        {
            
            totalAICars[i].SetActive(false);
        }


        // Every per-car array uses the same indexing as AIcars, so index 0 is always the player.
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
        
        // All cars start assigned to checkpoint 0, with both old and new distances taken to that
        // checkpoint, so the first frame compares the next-checkpoint distance against the
        // distance to checkpoint 0.
        for (i = 0; i < AICarsAssignedCameras.Length; i++) {
            
            AICarsAssignedCameras [i] = 0;
            CarsLaps [i] = 0;
            
            
            distanceFromCamera1Old [i] = Vector3.Distance (cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);
            distanceFromCamera2Old [i] = Vector3.Distance (cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);
            distanceFromCamera1new [i] = Vector3.Distance (cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);
            distanceFromCamera2new [i] = Vector3.Distance (cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);
        }

        float distance = 0f;
		// Each checkpoint after the first adds lapDistance to the lap length and gets a weight of
		// 1000; with 9 checkpoints, totalLapDistance is 8 × 10000 = 80000.
		for (i = 0; i < cams.Length-1; i++) {
			distance = distance + lapDistance;
			camsDistance[i + 1] = 1000f;
		}
        totalLapDistance = distance;
        
        
        gamestart = true;
        timeTillGameStart = Time.realtimeSinceStartup;
        ButtonTriggered = false;
        CarsMinimumDistance = -5f;


        // Sets the flag both ways, so a value left from an earlier race type is cleared.
        if (PlayerPrefs.GetString("myRace") == "CH_Knockout")
        {
            isKnockout = true;
        }
        else
        {
            isKnockout = false;
        }
    }

	// Update is called once per frame
	void Update () {
        
        
        if(gamestart){

            Balance.text = "$ " + PlayerPrefs.GetInt("Balance").ToString();

            // Minutes and seconds come from myTime, but miliseconds is its own counter that gains
            // 100 per second and drops to 0 once past 99. At myTime 75.4 the label reads 01:15
            // followed by that counter, each part padded to two digits.
            myTime = myTime + Time.deltaTime;
            minutes = Mathf.Floor(myTime / 60);
            seconds = Mathf.Floor(myTime - minutes * 60);
            miliseconds = miliseconds + Time.deltaTime * 100;
            if (miliseconds > 99)
            {
                miliseconds = 0;
            }
            timer.text = string.Format("{00:00}:{01:00}:{02:00}", minutes, seconds, miliseconds);
            
            // The NOS state is sent to the player car every frame; DontRequireReceiver keeps
            // SendMessage from logging an error if nothing handles it.
            if (Constants.NosPressed == true)
            {
                AIcars[0].SendMessage("NosPressed", SendMessageOptions.DontRequireReceiver);

            }
            else
            {
              
                AIcars[0].SendMessage("NosNotPressed",SendMessageOptions.DontRequireReceiver);
            }
            

            if ((GameObject.FindWithTag("Player")))
            {
                // Constants.position is written in the ranking loop below, so the label shows the
                // rank from the last frame that ran it.
                positionLabel.text = string.Empty + Constants.position;
            }

            if (decreaseTimeScale)
            {
                // Time.deltaTime is itself scaled, so the scale falls more slowly as it shrinks:
                // from 1 to the 0.5 cutoff takes about 2.8 s of real time, after which it snaps to
                // 0 and the timer stops advancing.
                Time.timeScale -= Time.deltaTime * 0.25f;
				Debug.Log("TimeScal : " + Time.timeScale);
                if (Time.timeScale < 0.5f)
                {
                    Time.timeScale = 0f;
                    decreaseTimeScale = false;
                }
            }

            // isRacOver makes this run once. Only first place adds RaceAward to Balance; the
            // GameManager gets 2 for a win and 3 otherwise. If a pause, level-up or game-over
            // object already exists, Update returns here, and since the flag is already set the
            // message is not sent on later frames.
            if (GameOverReason == "RaceOver"  && !isRacOver)
            {
                isRacOver = true;
                if (Constants.position == 1)
                {
                    PlayerPrefs.SetInt("Balance", PlayerPrefs.GetInt("Balance") + PlayerPrefs.GetInt("RaceAward"));
                    if (GameObject.Find("PauseMenu") || GameObject.Find("LevelUp") || GameObject.Find("GameOver")) { return; }
                    GameObject.Find("GameManager").SendMessage("Enabled", 2);
                }
                else
                {
                    if (GameObject.Find("PauseMenu") || GameObject.Find("LevelUp") || GameObject.Find("GameOver")) { return; }
                    GameObject.Find("GameManager").SendMessage("Enabled", 3);
                }
            }

            if (!gameOver)
            {

                for (int i = 0; i < CarsDistance.Length; i++)
                {

                    // Progress = laps × totalLapDistance + weight × checkpoint index − distance to
                    // the current checkpoint. With 9 checkpoints, one lap done, checkpoint 3 and
                    // 40 units away: 80000 + 1000 × 3 − 40 = 82960.
                    CarsDistance [i] = CarsLaps [i] * totalLapDistance + camsDistance [AICarsAssignedCameras [i]] * AICarsAssignedCameras [i] - Vector3.Distance (cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);
                    distanceFromCamera1new [i] = Vector3.Distance (cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position);

                    // After the last checkpoint the next one is checkpoint 0, closing the loop.
                    if(AICarsAssignedCameras [i] < cams.Length-1){
                        distanceFromCamera2new [i] = Vector3.Distance (cams [AICarsAssignedCameras [i] + 1].transform.position, AIcars [i].transform.position);
                    }else{
                        distanceFromCamera2new [i] = Vector3.Distance (cams [0].transform.position, AIcars [i].transform.position);
                    }
                 


                    // A car moves on only when, since the last frame, it has got farther from its
                    // checkpoint and closer to the next one, while still within 150 units of its
                    // checkpoint.
                    if (distanceFromCamera1new [i] > distanceFromCamera1Old [i] && distanceFromCamera2new [i] < distanceFromCamera2Old [i] && Vector3.Distance (cams [AICarsAssignedCameras [i]].transform.position, AIcars [i].transform.position) < 150f) {
						if (AICarsAssignedCameras [i] < cams.Length-1) {
							AICarsAssignedCameras [i]++;
						} else {
							AICarsAssignedCameras [i] = 0;
							CarsLaps [i]++;

                            Debug.Log("LapDone" + Constants.position + " " + isKnockout);
                            // In a knockout race, any car completing a lap while the player's
                            // stored rank is not 1 ends the race. That rank is from the previous
                            // frame, because it is refreshed later in this loop.
                            if (isKnockout ==true && Constants.position != 1) { GameOver("RaceOver"); }
                         
						}
					}

					distanceFromCamera2Old [i] = distanceFromCamera2new [i];
					distanceFromCamera1Old [i] = distanceFromCamera1new [i];

				}



				float[] CarsDistanceSort = new float[CarsDistance.Length];

				for (int i = 0; i < CarsDistanceSort.Length; i++) {

					CarsDistanceSort [i] = CarsDistance [i];
				}
				
				
				// Sorts the copy so the largest progress comes first; CarsDistance keeps car order
				// for the lookup below.
				for (int write = 0; write < CarsDistanceSort.Length - 1; write++) {


					for (int sort = write + 1; sort < CarsDistanceSort.Length; sort++) {
						
						if (CarsDistanceSort [write] < CarsDistanceSort [sort]) {
							float temp = CarsDistanceSort[write];
							CarsDistanceSort[write] = CarsDistanceSort[sort];
							CarsDistanceSort[sort] = temp;
						}
					}
				}



				for (int i = 0; i < CarsDistanceSort.Length; i++) {

					for (int z = 0; z < CarsDistanceSort.Length; z++) {

						if (CarsDistance [i] == CarsDistanceSort [z]) {

							position [z] = i;

								if (i == 0) {
								// CarsMinimumDistance is the player's last recorded progress mark,
								// starting at −5. A drop of more than 1 below it shows "Wrong
								// Way", but only once 1.5 s have passed since timeTillGameStart. A
								// gain of more than 1 clears the alert and resets that time.
								// Changes within 1 leave the mark in place, so slow drift adds up
								// until it crosses 1.
								if(CarsMinimumDistance - CarsDistance[i] > 1){
									if(Time.realtimeSinceStartup - timeTillGameStart > 1.5){
										wrongWay.text = "Wrong Way";
									}
									CarsMinimumDistance = CarsDistance[i];
									
								}else if(CarsMinimumDistance - CarsDistance[i] < -1){

									timeTillGameStart = Time.realtimeSinceStartup;

									wrongWay.text = " ";

									CarsMinimumDistance = CarsDistance[i];
									
								}

								// With totalLaps 2, this fires when the player wraps past the last
								// checkpoint for the second time; gameOver then stops this block
								// from the next frame on.
								if(CarsLaps[i] >= totalLaps){
										GameOver("RaceOver");
									}

								// Ranks are 1-based; the leader has z = 0 and is shown as 1.
								Constants.position = z+1;

								lapsLabel.text = string.Empty  + CarsLaps[0] + "/" + totalLaps;
							}
						}

					}

				}
          
            }

            // timeTillGameStart is reset on every forward gain above, so these 10 s count from the
            // player's last forward progress, not from the race start.
            if (!wrongWayActivate && (Time.realtimeSinceStartup - timeTillGameStart) > 10)
            {

                wrongWayActivate = true;
            }

        }
    }
}
