/*
 * Shows one panel of level buttons at a time for the current episode, starting on the panel that
 * holds the highest unlocked level. LeftPanel and RightPanel page through the panels, wrapping
 * around at both ends, and slide the new panel in with iTween. The coin label is refreshed every
 * frame. Back, shop and unlock-all presses are passed on to MenuManager or GameManager.
 */
using UnityEngine;
using CarDestructionLeague;

public class LevelSelectionMenuManager : MonoBehaviour
{
	
	public GameObject[] panels;
	
	/// <summary>
	/// Index into panels of the panel now shown; the wraparound in LeftPanel and RightPanel keeps
	/// it between 0 and panels.Length-1.
	/// </summary>
	private int currentPanel;
	
	public UILabel coinsLabel;
	
	public UIScrollView dragPanel;
	
	public GameObject unlockAllBtn;
	
	private int levelsPerPanel=8;
	// Use this for initialization
	void Start ()
	{
		RefreshStatus ();
		
		
	
	}
	
	public void RefreshStatus(){
		
		// currentEpisode is 1-based, hence the -1; once the unlocked count equals LEVELS the
		// unlock-all button is hidden.
		if(UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode-1]==UserPrefs.LEVELS){
			unlockAllBtn.SetActive(false);
		}
		
		// Integer division groups levels by eight, e.g. 9 unlocked gives (9-1)/8 = 1, the second
		// panel, while 8 unlocked gives 0.
		int panelID=(UserPrefs.unlockLevelsArrays[UserPrefs.currentEpisode-1]-1)/levelsPerPanel;
		currentPanel=panelID;
		for(int i=0;i<panels.Length;i++){
			if(i==panelID){
				panels[i].SetActive(true);
			}
			else{
				panels[i].SetActive(false);
			}
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		coinsLabel.text = UserPrefs.totalCoins.ToString ();
	}
	
	public void Back ()
	{
		GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND);
		MenuManager.Instance.SwitchPreviousMenu ();
	}
	
	public void Shop ()
	{
		Resources.UnloadUnusedAssets ();
		
		GameManager.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.STORE);
	}
	
	public void UnlockAllLevels ()
	{
		GameManager.Instance.ChangeState (GameManager.GameState.UNLOCKALLLEVELS);
	}
	
	public void LeftPanel(){
		panels[currentPanel].SetActive(false);
		// Going left from the first panel wraps to the last.
		currentPanel=(currentPanel==0)?(currentPanel=panels.Length-1):(currentPanel-1);
		panels[currentPanel].SetActive(true);
		// The position is reset to centre first, because MoveFrom animates from the given x offset
		// back to the current position; a stale offset would leave the panel off centre.
		panels[currentPanel].transform.localPosition=new Vector3(0,0,0);
		iTween.MoveFrom(panels[currentPanel],iTween.Hash("x",-700,"time",1.3f,"isLocal",true,"easeType",iTween.EaseType.easeOutCubic));
	}
	
	public void RightPanel(){
		panels[currentPanel].SetActive(false);
		currentPanel=(currentPanel==panels.Length-1)?(currentPanel=0):(currentPanel+1);
		panels[currentPanel].SetActive(true);
		panels[currentPanel].transform.localPosition=new Vector3(0,0,0);
		// An offset of +700 makes the panel slide in from the right, mirroring the -700 used in
		// LeftPanel.
		iTween.MoveFrom(panels[currentPanel],iTween.Hash("x",700,"time",1.3f,"isLocal",true,"easeType",iTween.EaseType.easeOutCubic));
	}
	
}
