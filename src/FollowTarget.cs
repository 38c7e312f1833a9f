using UnityEngine;

public class FollowTarget : MonoBehaviour
{
		private GameObject target;
		public GameObject Player1;
		public GameObject Player2;
		public float speed;

		// Use this for initialization
		void Start ()
		{
			
		}
	
		// Update is called once per frame
		void Update ()
		{
			// Server follows Player1 and client follows Player2, reassigned every frame, so any
			// target set through CameraTarget is overwritten while networked.
			if (Network.isServer)
			target = Player1;
		if (Network.isClient)
			target = Player2;

		if (target != null) {
			// find new camera position
			Vector3 newPos = Vector3.Lerp (transform.position, target.transform.position, (Time.deltaTime * speed));
			// Fixed z keeps the camera in front of the 2D scene; lerping z would pull it onto the
			// target's plane.
			newPos.z = -10;
			// set new camera position
			transform.position = newPos;
		}
	}

	void CameraTarget (GameObject t)
	{
		target = t;
	}
}
