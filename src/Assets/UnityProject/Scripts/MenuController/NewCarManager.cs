using UnityEngine;

// The level's offer of a better car; declined, the level fails as a crash does.
public class NewCarManager : MonoBehaviour
{
	public static NewCarManager instance;

	void Awake ()
	{
		instance = this;
	}

	public void levelFail ()
	{
		SingeltonBase<GameManager>.Instance.ChangeState (GameManager.GameState.CRASHED);
	}
}
