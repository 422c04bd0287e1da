/*
 * Moves this barrier down by LineManager.Speed each frame while the game is running. Once it falls
 * past a threshold it asks the LineManager, one time only, to spawn the next barrier above it. It
 * destroys itself once it is far below the screen.
 */
using UnityEngine;

public class Barrier : MonoBehaviour
{
	private const float GenerateY = 800;

	public enum Type
    {
		Stop,
		Sit,
		Drip
    }

	[SerializeField]
	private LineManager	lineManager;
	[SerializeField]
	private bool		longGenerate;

	/// <summary>
	/// Set after this barrier has requested its successor, so each barrier spawns exactly one
	/// follow-up.
	/// </summary>
	private bool		generateFlg;
	[SerializeField]
	private float		longY = 800;

	// Update is called once per frame
	private void Update ()
	{
		if( !lineManager.GameOverFlg ) {
			base.transform.localPosition = new Vector3(
				base.transform.localPosition.x,
				base.transform.localPosition.y - LineManager.Speed,
				base.transform.localPosition.z);

			if( !longGenerate ) {
				// The threshold is GenerateY - 400 = 400 local units.
				if (base.transform.localPosition.y < GenerateY - 400 && !generateFlg) {
					// The next barrier is requested at 800 + 200 = 1000.
					this.lineManager.GenerateBarrier(GenerateY + 200);
					this.generateFlg = true;
				}

				// Removal happens below -1600 (GenerateY * 2 below zero).
				if( base.transform.localPosition.y < -GenerateY * 2 ) {
					Destroy(this.gameObject);
				}
			} else {
				if (base.transform.localPosition.y < GenerateY - 400 && !generateFlg) {
					// Same rule, but the spawn height comes from longY; with the default 800 it is
					// also 1000.
					this.lineManager.GenerateBarrier(longY + 200);
					this.generateFlg = true;
				}

				if( base.transform.localPosition.y < -GenerateY * 2 ) {
					Destroy(this.gameObject);
				}
			}
		}
	}
}
