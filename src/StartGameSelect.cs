/*
 * Stores this item's playerType in PlayerPrefs, then loads scene index 1 on OnActivation.
 */
using UnityEngine;

public class StartGameSelect : MonoBehaviour
{
	public string playerType;
	private void OnActivation()
	{
		PlayerPrefs.SetString ("playerType", playerType);
		Application.LoadLevel (1);
	}
}
