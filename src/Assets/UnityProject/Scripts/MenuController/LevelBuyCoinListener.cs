/*
 * Handles the yes and no buttons of the prompt that offers to buy coins. On yes, it checks the
 * game state that came before the prompt, destroys the menu object tagged for that state, unloads
 * unused assets and switches to STORE. On no, it returns to that earlier state. It also holds two
 * static tables of coin amounts and store product identifiers that are matched by index.
 */
using CarDestructionLeague;
using UnityEngine;


public class LevelBuyCoinListener : MonoBehaviour
{

	/// <summary>
	/// Matched by index with productIdentifiers: index 0 holds 120000 coins for the first
	/// identifier, falling to 3000 at index 4.
	/// </summary>
	public static int[] productIdentifiersAmount = new int[]{ 
		120000,
		50000,
		20000,
		7000,
		3000
	};
	
	public static string[] productIdentifiers = new string[]{ 
		"com.brilaro.car.destruction.league.120000coins",
		"com.brilaro.car.destruction.league.50000coins",
		"com.brilaro.car.destruction.league.20000coins",
		"com.brilaro.car.destruction.league.7000coins",
		"com.brilaro.car.destruction.league.3000coins"
	};
	
	public UILabel msgLabel;

	// Use this for initialization
	void Start ()
	{	
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	public void YesBtnOnBuyCoinClicked ()
	{
		// GetPreviousGameState is read again at each branch test. CRASHED and TIMEOVER destroy the
		// LevelBuyCoin prompt, while the three menu states destroy their own menu object instead.
		if (GameManager.Instance.GetPreviousGameState () == GameManager.GameState.CRASHED) { 
			
			Destroy (GameObject.FindGameObjectWithTag ("LevelBuyCoin"));
			
			Resources.UnloadUnusedAssets ();
			
			// The earlier state is entered again just before STORE, in this order, so STORE is
			// entered right after that state; each matched branch uses the same pair.
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.CRASHED);
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
			
		} else if (GameManager.Instance.GetPreviousGameState () == GameManager.GameState.TIMEOVER) {
			Destroy (GameObject.FindGameObjectWithTag ("LevelBuyCoin"));	
			
			Resources.UnloadUnusedAssets ();
			
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.TIMEOVER);
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
			
		} else if (GameManager.Instance.GetPreviousGameState () == GameManager.GameState.VEHICLESELECTIONMENU) { 
			
			Destroy (GameObject.FindGameObjectWithTag ("VehicleSelectionMenu"));
			
			Resources.UnloadUnusedAssets ();
			
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.VEHICLESELECTIONMENU);
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
			
		} else if (GameManager.Instance.GetPreviousGameState () == GameManager.GameState.EPISODEMENU) { 
			
			Destroy (GameObject.FindGameObjectWithTag ("EpisodeMenu"));
			
			Resources.UnloadUnusedAssets ();
			
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.EPISODEMENU);
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
			
		} else if (GameManager.Instance.GetPreviousGameState () == GameManager.GameState.MODESELECTIONMENU) { 
			
			Destroy (GameObject.FindGameObjectWithTag ("ModeSelectionMenu"));
			
			Resources.UnloadUnusedAssets ();
			
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MODESELECTIONMENU);
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
			
		} else {
			
			// Fallback for any other previous state: only the prompt is destroyed, no assets are
			// unloaded and STORE is entered with a single call.
			Destroy (GameObject.FindGameObjectWithTag ("LevelBuyCoin"));
			GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
			
		}
	}
	
	public void NoBtnOnBuyCoin ()
	{
		// Goes back to whatever state came before the prompt.
		GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.Instance.GetPreviousGameState ());
	}
	
}
