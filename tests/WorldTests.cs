/*
 * Checks the game level's scripts on their own. A box of the other reality is hidden behind a
 * clone that follows its position, and boxes sync their positions. The camera glides to one player
 * or the other, a GUI picture is centred on a screen point, and the countdown pauses, resumes and
 * ends.
 */
using UnityEngine;
using Xunit;

public class WorldTests : Scene
{
	[Fact]
	public void TheOtherRealityIsHiddenAndShownByACopyThatAPlayerMoves ()
	{
		PlayerPrefs.SetString ("playerType", "White");
		var white = Levels.Box ("White box", "White", 0, new Color (1, 1, 1, 1));
		var black = Levels.Box ("Black box", "Black", 3, new Color (0, 0, 0, 1));
		Frames (1);
		Assert.True (white.renderer.enabled);
		Assert.False (white.rigidbody2D.isKinematic);
		Assert.False (black.renderer.enabled);
		Assert.True (black.rigidbody2D.isKinematic);
		// Instantiate names the clone after the prefab "Black box copy", with "(Clone)" added.
		var copy = Find ("Black box copy(Clone)");
		Assert.Equal (new Color (0, 0, 0, 1), copy.GetComponent<SpriteRenderer> ().color);
		Assert.Equal (3, copy.transform.position.x);
		black.gameObject.Send ("SetPosition", new Vector3 (10, 0, 0));
		Levels.Character ("Player1", "White", 10).transform.position = new Vector3 (10, 1, 0);
		Levels.Character ("Player2", "Black", 0).transform.position = white.transform.position + new Vector3 (0, 0.9f, 0);
		PlayerPrefs.SetString ("playerType", "Black"); // as SpawnPlayer may store after Start
		Frames (1);
		Assert.Equal (10, copy.transform.position.x);
	}

	[Fact]
	public void ABoxSendsAndTakesOverItsPosition ()
		=> Syncs (Levels.Box ("Black box", "Black", 3, new Color ()).gameObject);

	[Fact]
	public void TheCameraGlidesToPlayer1OnTheServerAndPlayer2OnTheClientAtZMinus10 ()
	{
		var camera = new GameObject ("Camera").AddComponent<FollowTarget> ();
		camera.Player1 = Levels.Sprite ("Player1", 4, 2, "Player");
		camera.Player2 = Levels.Sprite ("Player2", -4, -2, "Player");
		camera.speed = 2;
		Network.peerType = NetworkPeerType.Server;
		Frames (1);
		// 0.16 and 0.08 are 4 and 2 times 0.04, which is speed 2 times one frame's 0.02, while z
		// is held at -10.
		Assert.Equal (new Vector3 (0.16f, 0.08f, -10), camera.transform.position);
		Network.peerType = NetworkPeerType.Client;
		Frames (1);
		float x = camera.transform.position.x;
		Assert.True (x < 0.16f);
		Network.peerType = NetworkPeerType.Disconnected;
		// While Disconnected, the target named through CameraTarget, here Player1, pulls the view
		// back to the right.
		camera.gameObject.SendMessage ("CameraTarget", camera.Player1);
		Frames (1);
		Assert.True (camera.transform.position.x > x);
	}

	[Fact]
	public void ThePictureIsCentredOnItsScreenPoint ()
	{
		var picture = new GameObject ("picture");
		picture.AddComponent<GUITexture> ().pixelInset = new Rect (0, 0, 200, 100);
		var fix = picture.AddComponent<GUIScreenFix> ();
		fix.screenX = 0.25f;
		Frames (1);
		Assert.Equal (new Vector3 (0.25f, 0.5f, 0), picture.transform.position);
		// The inset is moved back by half of its 200 by 100 size, so the picture's centre lies on
		// the point.
		Assert.Equal (new Rect (-100, -50, 200, 100), picture.GetComponent<GUITexture> ().pixelInset);
		fix.screenY = 0.75f;
		Frames (1);
		// Without updateAlways, the new screenY is not taken up.
		Assert.Equal (0.5f, picture.transform.position.y);
		fix.updateAlways = true;
		Frames (1);
		Assert.Equal (0.75f, picture.transform.position.y);
	}

	[Fact]
	public void TheCountdownPausesResumesAndEndsOnceInRed ()
	{
		var clock = new GameObject ("timer");
		clock.AddComponent<GUIText> ();
		clock.AddComponent<GUITexture> ();
		clock.AddComponent<timer> ().startTime = 1;
		Frames (1);
		clock.SendMessage ("PauseClock");
		Frames (60);
		Assert.False (clock.GetComponent<GUIText> ().enabled);
		clock.SendMessage ("UnpauseClock");
		Frames (5);
		Assert.True (clock.GetComponent<GUIText> ().enabled);
		Assert.True (clock.GetComponent<GUITexture> ().enabled);
		Assert.Equal (Color.red, clock.GetComponent<GUIText> ().material.color);
		// Two parts after the split mean the message was printed exactly once.
		Assert.Equal (2, Printed.Split ("Time is up!").Length);
	}
}
