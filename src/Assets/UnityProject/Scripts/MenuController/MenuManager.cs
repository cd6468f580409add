using System.Collections;
using UnityEngine;

// The menus scene's panels in order: the main menu, then level selection. Past the last, the chosen
// level starts through the Loading screen.
public class MenuManager : SingeltonBase<MenuManager>
{
	public GameObject[] menus;
	private int currentMenu;

	void Start ()
	{
		ShowMenu (currentMenu);
	}

	public void ShowMenu (int index)
	{
		currentMenu = index;
		for (int i = 0; i < menus.Length; i++) {
			menus [i].SetActive (i == index);
		}
	}

	public void SwitchNextMenu ()
	{
		if (currentMenu + 1 < menus.Length) {
			ShowMenu (currentMenu + 1);
		} else {
			SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.LOADING);
			StartCoroutine (LoadScene (0f));
		}
	}

	public void SwitchPreviousMenu ()
	{
		if (currentMenu > 0) {
			ShowMenu (currentMenu - 1);
		}
	}

	public IEnumerator LoadScene (float delay)
	{
		yield return new WaitForSeconds (delay);
		Instantiate (Resources.Load ("MenusNew/Loading"));
	}
}
