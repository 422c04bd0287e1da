/*
 * Removes game objects when a round ends. On LineManager.EndFlg, only objects that touched a
 * BigShadow are removed. On LineManager.DestroyFlg, every object is removed. Removal waits until
 * the object is at or below world y 4.3, then takes out its parent and grandparent as well.
 */
using UnityEngine;

public class GameOverObject : MonoBehaviour
{
	[SerializeField]
	private Fragment	fragment;
	[SerializeField]
	private bool		fragmentFlg;
	[SerializeField]
	private bool		notDeath;
	public 	bool		bigFlg;
	private bool		desFlg;

	private void OnTriggerEnter( Collider col )
	{
		// Any trigger contact with an object carrying BigShadow marks this object for removal at
		// the end.
		var script = col.GetComponent<BigShadow>();
		if( script != null ) {
			this.desFlg = true;
		}
	}

	// Update is called once per frame
	void Update ()
	{
		if( LineManager.EndFlg || LineManager.DestroyFlg ) {
			if( this.desFlg || LineManager.DestroyFlg ) {
				// Objects still above y 4.3 are kept until they fall lower.
				if( transform.position.y > 4.3 ) {
					return;
				}

				// notDeath objects remove only themselves and leave their parents.
				if( notDeath ) {
					Destroy( this.gameObject );
					return;
				}
				// The grandparent is destroyed unless it is a Barrier. Barriers remove themselves
				// once off screen.
				if( base.transform.parent.parent!=null && base.transform.parent.parent.GetComponent<Barrier>()==null ) {
					Destroy( base.transform.parent.parent.gameObject );
				}
				if( base.transform.parent != null ) {
					Destroy( base.transform.parent.gameObject );
				}
				
				Destroy( this.gameObject );
			}
		}
	}

	/// <summary>
	/// Spawns 100 fragments at the object's position, each with a random angle from 0 to 359, scale
	/// from 0.1 to 1 and speed from 0.5 to 1.5.
	/// </summary>
	private void GenerateFragment()
	{
		int randomAngle = 0;
		for( int i = 0; i < 100; i++ ) {
			randomAngle = Random.Range( 0, 360 );
			Fragment fragment = Instantiate( this.fragment );
			fragment.transform.SetParent( this.fragment.transform.parent, true );
			fragment.transform.position = new Vector3(
				transform.position.x,
				transform.position.y,
				transform.position.z );
			fragment.Initialize( randomAngle, 0.1f, 1.0f, 0.5f, 1.5f );
			fragment.gameObject.SetActive( true );
		}
	}

}
