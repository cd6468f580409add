/*
 * Holds Twitter and login entry points and event handlers, all with empty bodies. TwitterIsLogedIn
 * returns false, so callers see the user as not logged in. TwitterInit, TwitterLogin and
 * TwitterPostStatus return without doing anything.
 */
using UnityEngine;


namespace Prime31
{
	public class SocialManager : MonoBehaviour
	{
		private bool isLoginRequestSent;
		private bool isTwitterLogInRequestSent;
		private bool isTweetPopUpShown;
		
		
	void Start() { }   
	
	void Update() { }
	
	
	#region Standard login methods
	
	void OnEnable()
	{}
   
	void OnDisable()
	{}
	
	void loginSucceeded( string username )
	{}
	
	
	
	#endregion
	
	
	void twitterInitializedEvent()
	{
	}
	
	void loginFailed( string error )
	{}

	
	void requestDidFailEvent( string error )
	{}
	
	
	void requestDidFinishEvent( object result )
	{
	}
	
	
	void tweetSheetCompletedEvent( bool didSucceed )
	{}
	
	
	public void TwitterInit()
	{}
	
	public void TwitterLogin()
	{}
	
	
	public bool TwitterIsLogedIn()
	{return false;}
	
	
	public void TwitterPostStatus( string status )
	{}

	
	}
	
}
