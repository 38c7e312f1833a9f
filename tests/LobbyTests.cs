/*
 * Puts NetworkManager or NetConnecter on an object with a NetworkView and clicks through its GUI.
 * The steps are starting a server, connecting as a client and disconnecting. It also checks what
 * PlayerPrefs holds for playerType after a player joins a server.
 */
using System;
using UnityEngine;
using Xunit;

public class LobbyTests : Scene
{
	[Fact]
	public void NetworkManagerServesConnectsAndDisconnects () => Lobby<NetworkManager> ();

	[Fact]
	public void NetConnecterDoesTheSameAndLogsTheConnections ()
	{
		Network.Join ();
		Lobby<NetConnecter> ();
		Assert.Contains ("1", Printed.Split (Environment.NewLine));
	}

	// A port that is no number keeps the last one; Disconnect is offered to a client only.
	void Lobby<T> () where T : MonoBehaviour, new()
	{
		Place<T> ();
		GUI.typed[0] = "localhost";
		// Fields count in OnGUI's draw order: 0 takes the address and 1 the port, as the connect
		// line below shows.
		GUI.typed[1] = "7000";
		Frames (1);
		Assert.Contains ("Status: Disconnected", GUI.drawn);
		// The port is not a number here, yet 7000 is still served below.
		GUI.typed[1] = "port";
		GUI.clicked = "Initialize Server";
		Frames (2);
		Assert.Contains ("serving on port 7000, 32 connections", Printed);
		Assert.Contains ("Status: Conectado como Server!", GUI.drawn);
		Assert.DoesNotContain ("[Disconnect]", GUI.drawn);
		Network.peerType = NetworkPeerType.Disconnected;
		GUI.clicked = "Client Connect";
		Frames (2);
		Assert.Contains ("connecting to localhost:7000", Printed);
		Assert.Contains ("Status: Connecting", GUI.drawn);
		// Connect left the peer Connecting, so the second frame still drew Connecting and turned
		// the peer into a Client at its end; this frame draws the Client status.
		Frames (1);
		Assert.Contains ("Status: Connected as Client", GUI.drawn);
		GUI.clicked = "Disconnect";
		Frames (2);
		Assert.Contains ("Status: Disconnected", GUI.drawn);
	}

	static void Place<T> () where T : MonoBehaviour, new()
	{
		var lobby = new GameObject ("lobby");
		lobby.AddComponent<T> ();
		lobby.AddComponent<NetworkView> ();
	}

	[Fact]
	public void AJoiningPlayerGetsTheServersSide ()
	{
		Place<NetworkManager> ();
		Network.peerType = NetworkPeerType.Server;
		Network.Join ();
		Assert.Equal ("Black", PlayerPrefs.GetString ("playerType"));
		PlayerPrefs.SetString ("playerType", "White");
		Network.Join ();
		Assert.Equal ("White", PlayerPrefs.GetString ("playerType"));
	}
}
