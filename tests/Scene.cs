using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Each test starts from a cleared scene, with what the engine prints kept in output.
/// </summary>
public abstract class Scene
{
	protected StringWriter output = new StringWriter ();
	protected int loaded = -1;

	protected Scene ()
	{
		Engine.scene.Clear ();
		Engine.build = level => loaded = level;
		Input.keys.Clear ();
		Time.time = 0;
		Network.peerType = NetworkPeerType.Disconnected;
		Network.connections = new NetworkPlayer[0];
		PlayerPrefs.SetString ("playerType", "");
		Application.quit = false;
		Console.SetOut (output);
	}

	protected static void Frames (int count, params KeyCode[] keys)
	{
		Input.keys.UnionWith (keys);
		for (int i = 0; i < count; i++)
			Engine.Frame ();
		Input.keys.Clear ();
	}

	protected static ItemSelector Selector (GameObject cursor)
	{
		var selector = new GameObject ("menu").AddComponent<ItemSelector> ();
		selector.cursor = cursor;
		return selector;
	}

	/// <summary>
	/// A menu item under the selector, as the menu scene holds it.
	/// </summary>
	protected static GameObject Item<T> (ItemSelector selector, float y) where T : MonoBehaviour, new()
	{
		var item = new GameObject (typeof (T).Name);
		item.transform.position = new Vector3 (0, y, 0);
		item.transform.parent = selector.transform;
		item.AddComponent<T> ();
		item.AddComponent<MouseOverMessage> ().message = "OnMouseOverItem";
		selector.targets.Add (item);
		return item;
	}
}
