using UnityEngine;

/// <summary>
/// The player's piece; touching a GameOverObject ends the run.
/// </summary>
public class Ball : MonoBehaviour
{
	[SerializeField]
	private LineManager	lineManager;

	private void OnTriggerEnter( Collider col )
	{
		if( col.GetComponent<GameOverObject>() != null ) {
			this.lineManager.GameOver( true );
		}
	}
}
