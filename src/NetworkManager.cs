/*
 * Shows the same connection GUI as NetConnecter and adds player setup. While this object is server
 * or client, every OnGUI call invokes SpawnCharacter, which only sets instantiateOnce on its first
 * call. When a client joins, the server reads its stored playerType and broadcasts it by RPC, so
 * each peer stores that value.
 */
using UnityEngine;

public class NetworkManager : MonoBehaviour
{
		public GameObject playerPrefab;
		public GameObject otherPrefab;
		private bool instantiateOnce;
		private string connectionIP = "127.0.0.1";
		private int connectionPort = 25001;
		public string conectionPort = "80";

	
		void Start ()
		{
			
		}
	
		void OnGUI ()
		{
			connectionIP = GUI.TextField (new Rect (150, 40, 200, 20), connectionIP, 25);
			conectionPort = GUI.TextField (new Rect (150, 60, 200, 20), conectionPort, 25);
			int parsedPort;
			if (int.TryParse (conectionPort, out parsedPort)) {
				connectionPort = parsedPort;
			}

			if (Network.peerType == NetworkPeerType.Disconnected) {
				GUI.Label (new Rect (10, 10, 200, 20), "Status: Disconnected");
			}

			if (Network.peerType == NetworkPeerType.Connecting) {
				GUI.Label (new Rect (10, 10, 200, 20), "Status: Connecting");
			}

			if (Network.peerType == NetworkPeerType.Server) {
				SpawnCharacter ();
				GUI.Label (new Rect (10, 10, 200, 20), "Status: Conectado como Server!");
			}

			if (GUI.Button (new Rect (10, 50, 120, 20), "Initialize Server")) {
				Network.InitializeServer (32, connectionPort, false);
			}
		
			if (Network.peerType == NetworkPeerType.Client) {
				GUI.Label (new Rect (10, 10, 300, 20), "Status: Connected as Client");
				SpawnCharacter ();
				if (GUI.Button (new Rect (10, 30, 120, 20), "Disconnect")) {
					Network.Disconnect (200);
				}
			} else {
				if (GUI.Button (new Rect (10, 30, 120, 20), "Client Connect")) {
					Network.Connect (connectionIP, connectionPort);
				}
			}
		}

		void Update ()
		{
		}

		void OnPlayerConnected (NetworkPlayer networkPlayer)
		{
			Debug.Log ("player connected!");
			// Any stored value other than "White" sends "Black".
			if (PlayerPrefs.GetString ("playerType") == "White") {
				// RPCMode.All runs SpawnPlayer on the server as well as on clients.
				networkView.RPC ("SpawnPlayer", RPCMode.All, "White");
			} else {
				networkView.RPC ("SpawnPlayer", RPCMode.All, "Black");
			}	
		}

		[RPC]
		void SpawnPlayer (string type)
		{
			// Overwrites the local playerType so that later reads match the server's choice.
			PlayerPrefs.SetString ("playerType", type);
		}

		void SpawnCharacter ()
		{
			// The guard turns later calls into no-ops, since OnGUI calls this repeatedly while
			// connected.
			if (instantiateOnce) {
				return;
			}
			instantiateOnce = true;
		}

}
