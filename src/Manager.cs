/*
 * Drives the menus, pause and settings, keeping the player's choices in PlayerPrefs. UI buttons
 * call MenuControl or ToggleBtn with a name, and the branch taken depends on which named panels
 * are active, since GameObject.Find only finds active objects. Panels are switched by index into
 * Menues. Scene 2 skips car setup and opens the pause panel on Escape, while scene 0 quits from
 * the main menu. The "myCar", "myRace" and "RaceAward" keys written here are read by Buy,
 * ModeManager and the dollar label.
 */
using UnityEngine;
using UnityEngine.UI;

public class Manager : MonoBehaviour 
{
	
	public Toggle mySoundT;
	public Toggle myMusicT;
	private bool isPause;
	public Toggle Steering;
	public Toggle Tilting;
	public Toggle LeftRight;
	public AudioSource myMusic;
	public AudioClip clickSound;
	public GameObject[] Menues;
	private int i;
	
	public GameObject[] PlayerCars;
	
	
	void Start()
	{
		// In scene 2 Start returns here, so the car reset, first-run setup and music toggle are
		// skipped.
		if(Application.loadedLevel==2)
		{
			Debug.Log(" m Back");
			return;
		}
		else
		{
			// Each Start outside scene 2 resets the selection to car 0 and shows it. The other
			// cars are left as they are.
			PlayerPrefs.SetInt("myCar", 0);	// Default Car
			PlayerCars[PlayerPrefs.GetInt("myCar")].SetActive(true);
		}
		
		// Both blocks run on the first Start: "once" goes 0→1, then 1→2 with "Drive" set to
		// LeftRight. Later runs skip both.
		if(PlayerPrefs.GetInt("once")==0)
		{
			PlayerPrefs.SetInt("once", 1);
		}
		
		if(PlayerPrefs.GetInt("once")==1)
		{
			PlayerPrefs.SetString("Drive", "LeftRight");		// First Time
			PlayerPrefs.SetInt("once", 2);
		}
		
		// A missing "Musix" key reads as 0, so the toggle starts off. Values other than 0 or 1
		// leave the toggle unchanged.
		if(PlayerPrefs.GetInt("Musix")==0)
		{
			myMusicT.isOn = false;
			Debug.Log("PlayerPrefs.GetInt(Musix) ::  " + PlayerPrefs.GetInt("Musix"));
		}
		else if(PlayerPrefs.GetInt("Musix")==1)
		{
			myMusicT.isOn = true;
			
			Debug.Log("PlayerPrefs.GetInt(Musix) ::  " + PlayerPrefs.GetInt("Musix"));
		}
	}
	
	void Update()
	{
		
		if(isPause==true)
		{
			// Time.deltaTime is scaled by timeScale, so the ramp slows as it falls. Below 0.05 it
			// snaps to 0 and stops.
			Time.timeScale -= Time.deltaTime*3f;
			if(Time.timeScale<0.05f)
			{ 
			Time.timeScale = 0;
			isPause = false;
			}
			  
		}
		
		if(Input.GetKeyDown(KeyCode.Escape)) 
		{
			if(Application.loadedLevel==2)
			{
				if(!GameObject.Find("PauseMenu"))
				{
					// Escape still does nothing while LevelUp or GameOver is active.
					if(GameObject.Find("PauseMenu") || GameObject.Find("LevelUp") || GameObject.Find("GameOver"))
					{
						return;
					}
					else
					{
						Enabled(1);
						isPause = true;
					}
				}
			}
			else if(Application.loadedLevel==0)
			{
				if(GameObject.Find("Setting"))
				{
					return;
				}
				
				if(GameObject.Find("MainMenu"))
				{
					Application.Quit();
				}
			}
		}
		
		if(GameObject.FindWithTag("doller"))
		{
			// Every frame, the object tagged "doller" shows the current RaceAward.
			GameObject.FindWithTag("doller").GetComponent<Text>().text = "$ " + PlayerPrefs.GetInt("RaceAward").ToString();
		}
	}
	
	void Awake()
	{
		if(Application.loadedLevel==2)
		{
			handleMusic();
			// timeScale persists across scene loads, so each scene restarts it at 1 in case a
			// pause left it at 0.
			Time.timeScale = 1f;
		}
		else
		{
			Time.timeScale = 1f;
			if(PlayerPrefs.GetInt("Sound")==0)
			{
				mySoundT.isOn = false;
			}
			else if(PlayerPrefs.GetInt("Sound")==1)
			{
				mySoundT.isOn = true;
			}
			
			handleMusic();
		}
	}
	
	void handleMusic()
	{
		if(PlayerPrefs.GetInt("Musix")==0)
		{
			myMusic.volume = 0f;
		}
		else
		{
			// Any "Musix" value other than 0 plays music at 0.2 volume.
			myMusic.volume = .2f;
		}
	}
	
	void handleSound()
	{
		if(PlayerPrefs.GetInt("Sound")==1)
		{
			audio.PlayOneShot(clickSound);
		}
	}
	
	public void ToggleBtn(string name)
	{
		handleSound();
		// While Setting is active only drive names are handled, and music or sound names are
		// ignored. Each drive name closes Menues[10]. Enabled(1) then runs for any name.
		if(GameObject.Find("Setting"))
		{
			if(name=="steer")
			{
				PlayerPrefs.SetString("Drive", "Steering");		
				Disabled(10);
			}
			if(name=="tilt")
			{
				PlayerPrefs.SetString("Drive", "Tilt");		
				Disabled(10);
			}
			if(name=="leftright")
			{
				PlayerPrefs.SetString("Drive", "LeftRight");
				Disabled(10);
			}
			
			Enabled(1);
		}
		else
		{
			if(name=="music")
			{
				// Flips between 0 and 1. A stored value other than these is left unchanged.
				if(PlayerPrefs.GetInt("Musix")==0)
				{
					PlayerPrefs.SetInt("Musix", 1);		// Mute Off
				}
				else if(PlayerPrefs.GetInt("Musix")==1)
				{
					PlayerPrefs.SetInt("Musix", 0);		// Mute On
				}
				
				handleMusic();
			}
			
			if(name=="sound")
			{
				if(PlayerPrefs.GetInt("Sound")==0)
				{
					PlayerPrefs.SetInt("Sound", 1);		// Mute Off
				}
				else if(PlayerPrefs.GetInt("Sound")==1)
				{
					PlayerPrefs.SetInt("Sound", 0);		// Mute On
				}
			}
		}
	}
	private void Enabled(int index)
	{
		// Index 2 uses SetActive. The other indexes use SetActiveRecursively, which also sets each
		// child's own active flag.
		if(index == 2)
			Menues[index].SetActive(true);
		else	
		Menues[index].SetActiveRecursively(true);
	}
	private void Disabled(int index)
	{
		if(index ==2)
			Menues[index].SetActive(false);
		else
		Menues[index].SetActiveRecursively(false);
	}
	/// <summary>
	/// The panel checks are separate ifs run in order. A panel enabled by an earlier block is found
	/// by later checks in the same call.
	/// </summary>
	public void MenuControl(string btn)
	{
		handleSound();
		if(GameObject.Find("MainMenu"))
		{
			if(btn=="Play")
			{	
				Enabled(2);
				Disabled(1);
			}
			
			if(btn=="Setting")
			{
				Enabled(10);
				Disabled(1);
			}
		}
		
		
		if(GameObject.Find("PauseMenu"))
		{
			if(btn=="Retry")
			{
				Debug.Log("Retry Button ..........................");
				Application.LoadLevel(1);
				Time.timeScale = 1f;
				Disabled(1);
			}
			
			if(btn=="Main")
			{
				Debug.Log("Main Button ..........................");
				Application.LoadLevel(3);
				Time.timeScale = 1f;
				Disabled(1);
			}
			
			if(btn=="Resume")
			{
				Debug.Log("Resume Button ..........................");
				isPause = false;
				Time.timeScale = 1f;
				Disabled(1);
			}
		}
		
		if(GameObject.Find("LevelUp") || GameObject.Find("GameOver"))
		{
			if(btn=="Retry")
			{
				Application.LoadLevel(1);
				Time.timeScale = 1f;
			}
			else if(btn=="Main")
			{
				Application.LoadLevel(3);
				Time.timeScale = 1f;
			}
		}
		
		if(GameObject.Find("Hud"))
		{
			if(GameObject.Find("PauseMenu") || GameObject.Find("LevelUp") || GameObject.Find("GameOver"))
			{
				return;
			}
			
			if(btn=="Pause")
			{
				Debug.Log("Pause Button ..........................");
				isPause = true;
				Enabled(1);
			}
		}
		
		
		
		if(GameObject.Find("Store"))
		{
			if(btn=="NextCar")
			{
				// The index rises by one and is capped at 5: 5 becomes 6, then is set back to 5.
				// The loop then shows only the selected car.
				if(PlayerPrefs.GetInt("myCar")<PlayerCars.Length && PlayerPrefs.GetInt("myCar")>=0)
				{
					PlayerPrefs.SetInt("myCar", PlayerPrefs.GetInt("myCar")+1);
					if(PlayerPrefs.GetInt("myCar")>=5)
					{
						PlayerPrefs.SetInt("myCar", 5);
					}
					for(int i=0; i<PlayerCars.Length; i++)
					{
						if(i==PlayerPrefs.GetInt("myCar"))
						{
							PlayerCars[PlayerPrefs.GetInt("myCar")].SetActive(true);
						}
						else
						{
							PlayerCars[i].SetActive(false);
						}
					}
				}
			}
			else if(btn=="PrevCar")
			{
				if(PlayerPrefs.GetInt("myCar")<PlayerCars.Length && PlayerPrefs.GetInt("myCar")>=0)
				{
					// The index falls by one and is floored at 0.
					PlayerPrefs.SetInt("myCar", PlayerPrefs.GetInt("myCar")-1);	
					
					if(PlayerPrefs.GetInt("myCar")<=0)
					{
						PlayerPrefs.SetInt("myCar", 0);
					}
					for(int i=0; i<PlayerCars.Length; i++)
					{
						if(i==PlayerPrefs.GetInt("myCar"))
						{
							PlayerCars[PlayerPrefs.GetInt("myCar")].SetActive(true);
						}
						else
						{
							PlayerCars[i].SetActive(false);
						}
					}
				}
			}
			else if(btn=="Back")
			{
				Enabled(1);
				Disabled(2);
			}
			else if(btn=="Go")
			{
				Enabled(3);
				Disabled(2);
			}
		}
		
		if(GameObject.Find("RaceMode"))
		{
			if(btn == "Career")
			{
				Enabled(4);
				Disabled(3);
			}
			else if(btn == "Challenge")
			{
				Enabled(5);
				Disabled(3);
			}
			else if(btn == "Practice")
			{
				Enabled(6);
				Disabled(3);
			}
			else if(btn == "Back")
			{
				Enabled(2);
				Disabled(3);
			}
		}
		
		if(GameObject.Find("CareerMode"))
		{
			if(btn == "Car_1")
			{
				// Picks the race key and prize, then loads scene 1. There, ModeManager activates
				// the object whose name matches "myRace".
				PlayerPrefs.SetString("myRace", "CR_1");
				PlayerPrefs.SetInt("RaceAward", 100);
				Application.LoadLevel(1);
			}
			else if(btn == "Car_2")
			{
				PlayerPrefs.SetString("myRace", "CR_2");
				PlayerPrefs.SetInt("RaceAward", 200);
				Application.LoadLevel(1);
			}
			else if(btn == "Car_3")
			{
				PlayerPrefs.SetString("myRace", "CR_3");
				PlayerPrefs.SetInt("RaceAward", 300);
				Application.LoadLevel(1);
			}
			else if(btn == "Back")
			{
				Enabled(3);
				Disabled(4);
			}
		}
		
		if(GameObject.Find("ChallengeMode"))
		{
			if(btn == "Best")
			{
				PlayerPrefs.SetString("myRace", "CH_Best");
				PlayerPrefs.SetInt("RaceAward", 150);
				Application.LoadLevel(1);
			}
			else if(btn == "Knockout")
			{
				PlayerPrefs.SetString("myRace", "CH_Knockout");
				PlayerPrefs.SetInt("RaceAward", 250);
				Application.LoadLevel(1);
			}
			else if(btn == "Back")
			{
				Enabled(3);
				Disabled(5);
			}
		}
		
		if(GameObject.Find("PracticeMode"))
		{
			if(btn == "Test")
			{
				// Practice sets no RaceAward, so the previous prize stays stored.
				PlayerPrefs.SetString("myRace", "PR_Test");
				Application.LoadLevel(1);
			}
			else if(btn == "Back")
			{
				Enabled(3);
				Disabled(6);
			}
		}
	}
	
	public void settingPrice()
	{
		// Maps car indexes 0 to 5 to a price sent as the setPrice message to "BuyCars". For
		// example, myCar 3 sends 650. Any other index sends nothing.
		if(PlayerPrefs.GetInt("myCar")==0) 
		{	
			GameObject.Find("BuyCars").SendMessage("setPrice", 0f);
		}
		if(PlayerPrefs.GetInt("myCar")==1) 
		{	
			GameObject.Find("BuyCars").SendMessage("setPrice", 250f);
		}
		if(PlayerPrefs.GetInt("myCar")==2) 
		{	
			GameObject.Find("BuyCars").SendMessage("setPrice", 500f);
		}
		if(PlayerPrefs.GetInt("myCar")==3) 
		{	
			GameObject.Find("BuyCars").SendMessage("setPrice", 650f);
		}
		if(PlayerPrefs.GetInt("myCar")==4) 
		{	
			GameObject.Find("BuyCars").SendMessage("setPrice", 800f);
		}
		if(PlayerPrefs.GetInt("myCar")==5) 
		{	
			GameObject.Find("BuyCars").SendMessage("setPrice", 1000f);
		}
	}
}
