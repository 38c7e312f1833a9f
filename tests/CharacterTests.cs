/*
 * Drives one White character, Player1, through engine frames. It checks walking, turning, jumping
 * and landing on the server, and steering in the air. It also checks grounding by a ray, which
 * colour is kinematic on each side, and position sync.
 */
using UnityEngine;
using Xunit;

public class CharacterTests : Scene
{
	GameObject hero;

	public CharacterTests () => hero = Levels.Character ("Player1", "White", 0);

	[Fact]
	public void WhiteOnTheServerWalksTurnsJumpsAndLands ()
	{
		Levels.Ground ("Map", -3);
		Network.peerType = NetworkPeerType.Server;
		Frames (5, KeyCode.A);
		// -0.6 after five frames is 0.12 a frame.
		Assert.Equal (-0.6f, hero.transform.position.x, 3);
		Assert.Equal (-1, hero.transform.localScale.x);
		Frames (1, KeyCode.D);
		Assert.Equal (1, hero.transform.localScale.x);
		Frames (1, KeyCode.W);
		Assert.Contains ("[sound] jump", Printed);
		Frames (10);
		Assert.True (hero.transform.position.y > -1);
		Frames (100);
		// -2 is the Map's top at -2.5 plus half of the unit-high hero.
		Assert.Equal (-2, hero.transform.position.y, 3);
		Assert.Contains ("Player1.SetPosition", Printed);
	}

	[Fact]
	public void InTheAirAThirdOfRunSpeedWithNoTurningAndNoJump ()
	{
		// There is no ground in this test, so the keys below meet the hero in the air.
		Frames (1);
		Frames (1, KeyCode.A, KeyCode.W);
		// -0.04 in one frame is a third of the ground's 0.12 a frame.
		Assert.Equal (-0.04f, hero.transform.position.x, 3);
		Assert.Equal (1, hero.transform.localScale.x);
		Assert.DoesNotContain ("[sound]", Printed);
	}

	[Fact]
	public void TheLastHitOfTheRayDecidesGrounded ()
	{
		Levels.Ground ("Map", -3);
		Levels.Ground ("Rock", -3.8f);
		Frames (1);
		// Ray hits come nearest first, so Rock, lying under Map, is the last hit, and no jump
		// sound follows.
		Frames (1, KeyCode.W);
		Assert.DoesNotContain ("[sound]", Printed);
	}

	[Fact]
	public void TheOtherColourIsKinematicAndNotDriven ()
	{
		var black = Levels.Character ("Player2", "Black", 3);
		Levels.Ground ("Map", -3);
		Network.peerType = NetworkPeerType.Client;
		Frames (1, KeyCode.A);
		Assert.True (hero.GetComponent<Rigidbody2D> ().isKinematic);
		Assert.Equal (1, hero.transform.localScale.x);
		Assert.False (black.GetComponent<Rigidbody2D> ().isKinematic);
		Network.peerType = NetworkPeerType.Server;
		Frames (1, KeyCode.D);
		Assert.True (black.GetComponent<Rigidbody2D> ().isKinematic);
		Assert.Equal (-1, black.transform.localScale.x);
	}

	[Fact]
	public void PositionsAreSentAfterMovesAddingUpPastAndTakenOverWhenReceived () => Syncs (hero);
}
