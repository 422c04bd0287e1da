using UnityEngine;

/// <summary>
/// Signs in when the scene starts, and asks the ad service for interstitials.
/// </summary>
public class MainManager : MonoBehaviour
{
	private void Start ()
	{
		GooglePlayGamesManager.Initialize( () => Debug.Log( "signed in: " + GooglePlayGamesManager.googlePlaySignIn ) );
	}

	public static void LoadInterstitial()
	{
		Cross.Android.Ad.AdControllerCustom.LoadInterstitial();
	}
}
