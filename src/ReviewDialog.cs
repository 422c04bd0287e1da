using UnityEngine;

/// <summary>
/// The review prompt; rating stores appRateFlg, which stops the count in Bururun.AppRate.
/// </summary>
public class ReviewDialog : MonoBehaviour
{
	[SerializeField]
	private string	storeUrl;

	public void Show()
	{
		base.gameObject.SetActive( true );
	}

	public void RateButton()
	{
		PlayerPrefs.SetInt( "appRateFlg", 1 );
		PlayerPrefs.Save();
		Application.OpenURL( this.storeUrl );
		base.gameObject.SetActive( false );
	}

	public void CloseButton()
	{
		base.gameObject.SetActive( false );
	}
}
