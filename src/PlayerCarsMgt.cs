using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Turns on the stored car once the scene holds an object named "MyCar".
/// </summary>
public class PlayerCarsMgt : MonoBehaviour
{

    public GameObject[] myCarStore;
    public bool isCarSelected;

    // Use this for initialization

    void Awake()
    {
        // Car 1 only when no car is stored yet: the store keeps the chosen one.
        if (!PlayerPrefs.HasKey("myCar"))
        {
            PlayerPrefs.SetInt("myCar", 1);
        }
    }
    void Update()
    {
       
        {
            if (GameObject.Find("MyCar") && !isCarSelected)
            {
                // Flipping the flag makes the selection run only once.
                isCarSelected = !isCarSelected;


                foreach (GameObject carObj in myCarStore)
                {
                   

                    // Each car whose object name equals the saved "myCar" number is handed to the
                    // "main"-tagged object and activated.
                    if (carObj.name == PlayerPrefs.GetInt("myCar").ToString())
                    {
                      
                        GameObject.FindWithTag("main").SendMessage("selectCar", carObj);
                        carObj.SetActive(true);
                    }
                }
            }
        }
    }

}
