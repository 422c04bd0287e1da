/*
 * Moves a particle in a straight line along a fixed angle. Initialize sets a random spin, a
 * uniform random size and a speed in units per second. The fragment destroys itself once its local
 * position leaves x ±270 or y ±460.
 */
using UnityEngine;

public class Fragment : MonoBehaviour
{
	private int			angle;
	private float		firstTimer;
	private Vector3		target;
	private bool		firstFlg;
	private float		add;
	private float		speed = 0.2f;

	public void Initialize( int angle, float sizeMin, float sizeMax, float speedMin, float speedMax )
	{
		this.angle = angle;
		// Records the starting world position.
		this.target = base.transform.position;

		int randomAngle = Random.Range( 0, 2 );
		float randomRotate = Random.Range( -360.0f, 360.0f );
		// Sets a random z rotation of up to ±360 degrees added to the current quaternion z
		// component.
		base.transform.localRotation = Quaternion.Euler( new Vector3( 0, 0, base.transform.localRotation.z + randomRotate ) );
		float randomSizeX = Random.Range( sizeMin, sizeMax );
		// The Vector2 converts to a Vector3 with z of 0.
		base.transform.localScale = new Vector2( randomSizeX, randomSizeX );

		this.firstTimer = 5.0f;
		this.speed = Random.Range( speedMin, speedMax );
	}

	// Update is called once per frame
	void Update ()
	{
		if( !this.firstFlg ) {
			this.firstTimer -= Time.deltaTime;
		}
		// Converts the angle to a unit direction. For example, 90 degrees gives (0, 1, 0), which
		// is straight up.
		float rad = angle * Mathf.Deg2Rad;
		Vector3 val = new Vector3( Mathf.Cos( rad ), Mathf.Sin( rad ), 0 );
		base.transform.position += val * this.speed * Time.deltaTime;
		if( (base.transform.localPosition.x) < -270 ||
            (base.transform.localPosition.x) > 270 ||
            (base.transform.localPosition.y) < -460 ||
            (base.transform.localPosition.y) > 460 ) {
			Destroy( base.gameObject );
		}
	}

	/// <summary>
	/// Moves like Update but adds 0.008 radians to the heading on each call, which bends the path
	/// into a curve.
	/// </summary>
	private void RotateMove()
	{
		this.firstTimer -= Time.deltaTime;
		this.add += 0.008f;
		float rad = angle * Mathf.Deg2Rad + add;
		Vector3 val = new Vector3( Mathf.Cos( rad ), Mathf.Sin( rad ), 0 );
		base.transform.position += val * this.speed * Time.deltaTime;
	}
}
