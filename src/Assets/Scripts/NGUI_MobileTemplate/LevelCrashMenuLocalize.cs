using UnityEngine;

public class LevelCrashMenuLocalize : MonoBehaviour
{
	private UIPanel hudPanel;
	public UILabel penalties;


	void OnDestroy ()
	{
		SingeltonBase<SubMenusManager>.Instance.EnableHud ();
	}

	// Use this for initialization
	void Start ()
	{
		SingeltonBase<SubMenusManager>.Instance.DisableHud ();
		SingeltonBase<GAManager>.Instance.LogProgressionEvent(GameAnalyticsSDK.GAProgressionStatus.Fail,"level fail","episode "+UserPrefs.currentEpisode,"level "+UserPrefs.currentLevel,0);
		if(UserPrefs.mistakes<60)
		penalties.text = UserPrefs.mistakes.ToString ();
		else 
			penalties.text = ("60");
		UserPrefs.Save ();
	}

	// Update is called once per frame
	void Update ()
	{

	}

	public void bttnContinue ()
	{
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.SHOWAD);
		UserPrefs.adCounter++;
		SingeltonBase<SoundManager>.Instance.vehicleEngineSoundSource.volume = 0;
		Resources.UnloadUnusedAssets ();
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.GAMEPLAYEXIT);
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.MAINMENU);
	}

	public void bttnRetry ()
	{
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.SHOWAD);
		UserPrefs.Save ();
		Time.timeScale = 1;
		Resources.UnloadUnusedAssets ();
		SingeltonBase<SubMenusManager>.Instance.DestroyHud ();
		Resources.UnloadUnusedAssets ();
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.LOADING);
		StartCoroutine(SingeltonBase<MenuManager>.Instance.LoadScene(1f));
	}

	public void btnRevive(){

		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.SoundState.BUTTONCLICKSOUND, GameManager.GameState.REVIVE);

		#if UNITY_ANDROID
		UnityAdsHelper.isRewardedAd=true;
		UnityAdsHelper.ShowAd("rewardedVideo");
		Destroy(this.gameObject);
		#endif
	}


}
