/*
 * Writes a log line, then loads build scene index 1 when OnActivation arrives.
 */
using UnityEngine;

public class StartGameScript : MonoBehaviour
{
	private void OnActivation()
	{
		Debug.Log ("Starting Game!");
		Application.LoadLevel (1);
	}
}
