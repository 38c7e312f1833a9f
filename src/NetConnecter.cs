/*
 * Immediate-mode GUI for the legacy Unity Network API that starts a server or connects as a
 * client. The IP and port fields are redrawn on every OnGUI call. The typed port text replaces
 * connectionPort only when it parses. Update logs the connection count every frame.
 */
using UnityEngine;

public class NetConnecter : MonoBehaviour
{
		public GameObject playerPrefab;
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
			// With the default text "80", the first call replaces 25001 with 80; text like "8a"
			// fails to parse, so the previous port stays.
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
				GUI.Label (new Rect (10, 10, 200, 20), "Status: Conectado como Server!");
			}

			if (GUI.Button (new Rect (10, 50, 120, 20), "Initialize Server")) {
				Network.InitializeServer (32, connectionPort, false);
			}
		
			if (Network.peerType == NetworkPeerType.Client) {
				GUI.Label (new Rect (10, 10, 300, 20), "Status: Connected as Client");
				if (GUI.Button (new Rect (10, 30, 120, 20), "Disconnect")) {
					Network.Disconnect (200);
				}
			} else {
				// Shown in every state except Client, including while running as server.
				if (GUI.Button (new Rect (10, 30, 120, 20), "Client Connect")) {
					Network.Connect (connectionIP, connectionPort);
				}
			}
		}

		void Update ()
		{
			Debug.Log (Network.connections.Length);
		}

}
