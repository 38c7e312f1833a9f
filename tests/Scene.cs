using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

// Each test starts from a cleared scene, with what the engine prints kept in output.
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

	protected string Printed => output.ToString ();

	protected static void Frames (int count, params KeyCode[] keys)
	{
		Input.keys.UnionWith (keys);
		for (int i = 0; i < count; i++)
			Engine.Frame ();
		Input.keys.Clear ();
	}

	protected static GameObject Find (string name) => Engine.scene.Find (o => o.name == name);

	// Three moves of 0.02 send once; SetPosition and a read stream set the position, which is not
	// sent back, and a written stream carries it.
	protected void Syncs (GameObject body)
	{
		body.GetComponent<Rigidbody2D> ().isKinematic = true;
		Frames (1);
		output.GetStringBuilder ().Clear ();
		for (int i = 1; i <= 3; i++) {
			body.transform.position += new Vector3 (0.02f, 0, 0);
			Frames (1);
			Assert.Equal (i == 3, Printed.Contains ("SetPosition"));
		}
		body.Send ("SetPosition", new Vector3 (4, 5, 0));
		Assert.Equal (5, body.transform.position.y);
		output.GetStringBuilder ().Clear ();
		Frames (1);
		body.Send ("OnSerializeNetworkView", new BitStream { value = new Vector3 (1, 2, 0) }, new NetworkMessageInfo ());
		Assert.Equal (2, body.transform.position.y);
		Frames (1);
		Assert.DoesNotContain ("SetPosition", Printed);
		var stream = new BitStream { isWriting = true };
		body.Send ("OnSerializeNetworkView", stream, new NetworkMessageInfo ());
		Assert.Equal (1, stream.value.x);
	}
}
