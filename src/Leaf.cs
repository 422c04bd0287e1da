/*
 * Makes a falling leaf image. Initialize gives it a random size, an opacity equal to that size, a
 * sprite, a random sideways and downward push on its Rigidbody, and a random signed speed. The
 * leaf destroys itself when it leaves the sides or bottom, or whenever LineManager.FirstFlg is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;

public class Leaf : MonoBehaviour
{
	[SerializeField]
	private Image	image;

	private float	timeCorrect = 50;

	private float	speed = 5;

	private int		delCount;

	private int		roteX;
	private int		roteY;
	private int		roteZ;
	private int		r1;
	private int		r2;

	private float	rndSpeed;

	public void Initialize( Sprite sprite )
	{
		float rndScale = Random.Range( 0.3f, 1 );
		transform.localScale = new Vector3( rndScale, rndScale, rndScale );
		// Smaller leaves are fainter. A scale of 0.5 gives alpha 0.5.
		this.image.color = new Color( 1, 1, 1, rndScale );
		this.image.sprite = sprite;

		// Gives -1, 0 or 1 because the int upper bound is exclusive, so the sideways push can go
		// left, right or be zero.
		this.r1 = Random.Range( -1, 2 );
		this.roteX = Random.Range( 0, 2 ) == 0 ? 1 : -1;
		this.roteY = Random.Range( 0, 2 ) == 0 ? 1 : -1;
		this.roteZ = Random.Range( 0, 2 ) == 0 ? 1 : -1;
		int randomX = Random.Range( 0, 10 );
		// Gives -20 to -9. Multiplied by 5, this makes a downward force of -100 to -45.
		int randomY = Random.Range( -20, -8);
		base.gameObject.GetComponent<Rigidbody>().AddForce( randomX * r1, randomY*5, 0 );

		// The magnitude is (0.001 to 1.001) × 20 and the sign is random.
		this.rndSpeed = ( Random.Range( 0, 2 ) == 0 ? 1 : -1 ) * ( Random.value + 0.001f ) * 20;

		this.speed = this.rndSpeed;
	}

	// Update is called once per frame
	void Update ()
	{
		// There is no top bound because leaves only move downward.
		if( (base.transform.localPosition.x) < -270 ||
            (base.transform.localPosition.x) > 270 ||
            (base.transform.localPosition.y ) < -460 ||
            LineManager.FirstFlg ) {
			Destroy( base.gameObject );
		}
	}
}
