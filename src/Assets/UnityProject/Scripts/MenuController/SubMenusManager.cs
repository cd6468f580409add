using UnityEngine;

// Keeps the level's HUD, hidden while a popup shows, and the popups' background.
public class SubMenusManager : SingeltonBase<SubMenusManager>
{
	public GameObject hud;
	private GameObject background;

	public void SetHud (GameObject newHud)
	{
		hud = newHud;
	}

	public void EnableHud ()
	{
		if (hud) {
			hud.SetActive (true);
		}
	}

	public void DisableHud ()
	{
		if (hud) {
			hud.SetActive (false);
		}
	}

	public void DestroyHud ()
	{
		if (hud) {
			Destroy (hud);
		}
	}

	public void EnableBackground ()
	{
		if (!background) {
			background = (GameObject)Instantiate (Resources.Load ("MenusNew/Background"));
		}
		background.SetActive (true);
	}
}
