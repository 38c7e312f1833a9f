/*
 * Writes a log line, then quits the application when OnActivation reaches this object.
 */
using UnityEngine;

public class ExitGameScript : MonoBehaviour
{
	private void OnActivation()
	{
		Debug.Log ("EXITING GAME");
		Application.Quit ();
	}
}
