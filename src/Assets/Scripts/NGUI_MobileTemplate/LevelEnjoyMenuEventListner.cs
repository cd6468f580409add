/*
 * Hides the HUD when this prompt starts; its yes handler moves the game to the RATEUS state, and
 * its no handler stores a preference and returns to the previous state.
 */
using UnityEngine;

public class LevelEnjoyMenuEventListner : MonoBehaviour
{
	private UIPanel hudPanel;

	// Use this for initialization
	void Start ()
	{
		SingeltonBase<SubMenusManager>.Instance.DisableHud ();
	}
	// Update is called once per frame
	void Update ()
	{

	}

	public void onClickYes ()
	{
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.RATEUS);
	}

	public void onClickNo ()
	{
		UserPrefs.RateUsNeverClicked = true;
		// Goes back to whichever state GameManager reports as previous, rather than a fixed state,
		// with the button click sound.
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, SingeltonBase<GameManager>.Instance.GetPreviousGameState ());
	}
}
