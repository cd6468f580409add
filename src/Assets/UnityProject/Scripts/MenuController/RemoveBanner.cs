using UnityEngine;
using CarDestructionLeague;

public class RemoveBanner : MonoBehaviour {

    public GameObject addMessage;

    // Use this for initialization
    void Start()
    {

        // Hides the ad message when ads are turned off.
        if (UserPrefs.isIgnoreAds)
        {

            this.addMessage.SetActive(false);
        }
    }

    // Update is called once per frame
	void Update () {
	
	}
}
