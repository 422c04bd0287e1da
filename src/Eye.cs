/*
 * Makes this object ease toward an active target each frame. It moves aSpeed of the remaining
 * distance per frame, so 0.02 covers 2% of the gap. Its local x and y are then clamped to a square
 * of ±maxDistance around its parent, and z copies the target's z.
 */
using UnityEngine;

public class Eye : MonoBehaviour
{
    [SerializeField]
    private GameObject  target;

    private float       x;
    private float       y;
    [SerializeField]
    private float       maxDistance = 13;
    [SerializeField]
    private float       aSpeed      = 0.02f;

	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Stays still while there is no target or the target is inactive.
		if( this.target == null || !this.target.activeSelf ) {
			return;
		}
		this.Move();
	}

	private void Move()
	{
		var pos = Vector3.Lerp( base.transform.position, this.target.transform.position, this.aSpeed );
        base.transform.position = new Vector3(pos.x, pos.y, this.target.transform.position.z);

        x = base.transform.localPosition.x;
        y = base.transform.localPosition.y;
        // Clamp example: with maxDistance 13, a local x of 20 becomes 13 and -20 becomes -13.
        if(base.transform.localPosition.x < -this.maxDistance)
        {
            x = -this.maxDistance;
        }

        if (base.transform.localPosition.x > this.maxDistance)
        {
            x = this.maxDistance;
        }

        if (base.transform.localPosition.y < -this.maxDistance)
        {
            y = -this.maxDistance;
        }

        if (base.transform.localPosition.y > this.maxDistance)
        {
            y = this.maxDistance;
        }
        base.transform.localPosition = new Vector3(x, y, this.target.transform.localPosition.z);
    }
}
