/*
 * Runs the store's buy panel from values kept in PlayerPrefs. Start marks car 0 as owned and seeds
 * a starting balance. setPrice is the message name that Manager.settingPrice sends; it stores the
 * selected car's price and shows Go if that car is owned, or Buy if not. BuyAction spends the
 * stored price on the car index held in "myCar", which Manager changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class Buy : MonoBehaviour {
	public Button BuyBtn;
	public Button GoBtn;
	public Text CarPrice;
	public Text balance;
	private float price;

	// Use this for initialization
	void Start () 
	{
		PlayerPrefs.SetInt("MYCAR_" + 0, 1);	// Free Car
		
		// A missing key reads as 0, so the balance is set to 150 whenever the stored balance is 0.
		if(PlayerPrefs.GetInt("Balance")==0)
		{
			PlayerPrefs.SetInt("Balance", 150);		// First Turn Only
		}
		
		CarPrice.text = "$ " +0;
		balance.text  = "$ " + PlayerPrefs.GetInt("Balance").ToString("0.0");
	}
	
	void setPrice(float p)
	{
		price = p;
		CarPrice.text = "$ " + price.ToString("0.0");
		// The price is stored truncated to an int, for example 250f becomes 250, and BuyAction
		// reads that value.
		PlayerPrefs.SetInt("CarPrice", ((int)price));
		if(PlayerPrefs.GetInt("MYCAR_"+ PlayerPrefs.GetInt("myCar"))==1)
		{
			GoBtn.gameObject.SetActive(true);
			BuyBtn.gameObject.SetActive(false);
		}
		else
		{
			GoBtn.gameObject.SetActive(false);
			BuyBtn.gameObject.SetActive(true);
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	public void BuyAction()
	{
		// An equal price and balance is allowed: a balance of 150 and a price of 150 leave 0.
		if(PlayerPrefs.GetInt("CarPrice")<=PlayerPrefs.GetInt("Balance"))
		{
				PlayerPrefs.SetInt("Balance", (PlayerPrefs.GetInt("Balance") - PlayerPrefs.GetInt("CarPrice")));
				balance.text  = "$ " +PlayerPrefs.GetInt("Balance");
				PlayerPrefs.SetInt("MYCAR_"+ PlayerPrefs.GetInt("myCar"), 1);
				
				GoBtn.gameObject.SetActive(true);
				BuyBtn.gameObject.SetActive(false);
		}
	}
}
