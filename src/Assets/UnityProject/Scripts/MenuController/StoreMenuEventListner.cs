/*
 * Runs the coin store screen. Start fills five package rows with fixed price and coin-amount text.
 * Each package button passes a product ID to GameManager.PurchasePackage. The coin total is
 * refreshed every frame, and updateCoions does the same on demand. BackBtn returns to the previous
 * game state and destroys the store object. Restores go either through GameManager.Restore or
 * through StoreManager.ConsumeAll.
 */
using System;
using UnityEngine;
using CarDestructionLeague;


/// <summary>
/// One store row: the label for the coin amount and the label for the price. It is serializable so
/// the rows can be assigned in the inspector.
/// </summary>
[System.Serializable]
public class CoinsDetail{
	public UILabel PackageCoinslbl;
	public UILabel packageAmountlbl;
};

public class StoreMenuEventListner : MonoBehaviour
{
	/// <summary>
	/// Must hold at least five rows, index 0 the smallest package and 4 the largest; fewer entries
	/// make Start throw IndexOutOfRangeException.
	/// </summary>
	public CoinsDetail[] arrayOfCoins;
	public UILabel coinslbl;
	


	
	void Start ()
	{		
		coinslbl.text = UserPrefs.totalCoins.ToString ();
		
		// Prices and amounts are fixed display text written here, not values read back from the
		// store.
		this.arrayOfCoins [4].packageAmountlbl.GetComponent<UILabel> ().text = "$19.99";
		this.arrayOfCoins [4].PackageCoinslbl.GetComponent<UILabel> ().text = "120,000";
		
		this.arrayOfCoins [3].packageAmountlbl.GetComponent<UILabel> ().text = "$9.99";
		this.arrayOfCoins [3].PackageCoinslbl.GetComponent<UILabel> ().text = "50,000";
		
		this.arrayOfCoins [2].packageAmountlbl.GetComponent<UILabel> ().text = "$4.99";
		this.arrayOfCoins [2].PackageCoinslbl.GetComponent<UILabel> ().text = "20,000";
		
		this.arrayOfCoins [1].packageAmountlbl.GetComponent<UILabel> ().text = "$1.99";
		this.arrayOfCoins [1].PackageCoinslbl.GetComponent<UILabel> ().text = "7,000";

		this.arrayOfCoins [0].packageAmountlbl.GetComponent<UILabel> ().text = "$0.99";
		this.arrayOfCoins [0].PackageCoinslbl.GetComponent<UILabel> ().text = "3,000";
	}
	
	void OnDestroy ()
	{
	}
	
	public void BackBtn ()
	{
		// The state change is requested before destroying this object. Destroy only takes effect
		// after the current frame, so the rest of the method still runs.
		GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.Instance.GetPreviousGameState ());
		Destroy (this.gameObject);
		Resources.UnloadUnusedAssets ();
	}
	
	public void coinsPackage1Pressed ()
	{	
		
		// Package buttons 1 to 5 map in order to array rows 0 to 4.
		GameManager.Instance.PurchasePackage ("com.brilaro.car.destruction.league.3000coins");
	}
	
	public void coinsPackage2Pressed ()
	{
		
		GameManager.Instance.PurchasePackage ("com.brilaro.car.destruction.league.7000coins");
	}
	
	public void coinsPackage3Pressed ()
	{
		
		GameManager.Instance.PurchasePackage ("com.brilaro.car.destruction.league.20000coins");
	}
	
	public void bcoinsPackage4Pressed ()
	{		
		GameManager.Instance.PurchasePackage ("com.brilaro.car.destruction.league.50000coins");
	}
	
	public void coinsPackage5Pressed ()
	{
		
		GameManager.Instance.PurchasePackage ("com.brilaro.car.destruction.league.120000coins");
	}
	
	
	
	void Update ()
	{		
		this.coinslbl.text = UserPrefs.totalCoins.ToString ();

	}
	
	
	public void updateCoions ()
	{		
		this.coinslbl.text = UserPrefs.totalCoins.ToString ();
	}
	
	public void restore ()
	{
		GameManager.Instance.Restore ();
	}
	
	public void newRestoreButton ()
	{
		StoreManager.Instance.ConsumeAll ();
	}
	
}
