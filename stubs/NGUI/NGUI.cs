// Stand-in for NGUI (the UI kit the menus are built with): a small working replacement with only the
// members the game calls. Nothing is drawn; widgets keep their text, sprite, fill and alpha.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public float alpha = 1f;
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
	public float fillAmount = 1f;
}

public class UIButton : MonoBehaviour
{
	[SerializeField] string mNormalSprite;
	public string pressedSprite;
	public string hoverSprite;

	// As in NGUI, the button's normal sprite is the one its sprite shows.
	public string normalSprite {
		get { return mNormalSprite; }
		set {
			mNormalSprite = value;
			UISprite sprite = GetComponent<UISprite> ();
			if (sprite != null)
				sprite.spriteName = value;
		}
	}
}

public class UIPanel : MonoBehaviour
{
	public float alpha = 1f;
}

public class UIScrollView : MonoBehaviour
{
}

public class UIPlaySound : MonoBehaviour
{
	public AudioClip audioClip;
}

public class TweenScale : MonoBehaviour
{
	public Vector3 from = Vector3.one;
	public Vector3 to = new Vector3 (1.2f, 1.2f, 1.2f);
	public float duration = 0.5f;
	float factor;

	void Update ()
	{
		factor += Time.unscaledDeltaTime / duration;
		transform.localScale = Vector3.Lerp (from, to, Mathf.PingPong (factor, 1f));
	}

	public void ResetToBeginning ()
	{
		factor = 0f;
		transform.localScale = from;
	}
}

public static class NGUITools
{
	public static void SetActive (GameObject go, bool state)
	{
		go.SetActive (state);
	}
}
