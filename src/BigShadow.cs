using UnityEngine;

/// <summary>
/// The shadow that rises after a game over; its collider marks the obstacles it touches.
/// </summary>
public class BigShadow : MonoBehaviour
{
	[SerializeField]
	private float	speed = 20;

	private bool	moveFlg;
	private Vector3	startPosition;

	private void Awake ()
	{
		this.startPosition = base.transform.localPosition;
	}

	private void Update ()
	{
		if( this.moveFlg ) {
			base.transform.localPosition += new Vector3( 0, this.speed, 0 );
		}
	}

	public void ShadowStart()
	{
		this.moveFlg = true;
	}

	public void ShadowStop()
	{
		this.moveFlg = false;
	}

	public void ShadowReset()
	{
		base.transform.localPosition = this.startPosition;
	}
}
