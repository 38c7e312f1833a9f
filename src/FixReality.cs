/*
 * Keeps a networked 2D object in step between peers. When its reality differs from the playerType
 * saved in PlayerPrefs, the object is hidden, made kinematic and shown through a spawned copy
 * instead. Update sends the position to others once it moves past the threshold. Incoming RPCs or
 * serialized positions overwrite both the transform and lastPosition.
 */
using UnityEngine;
public class FixReality : MonoBehaviour {

	public GameObject virtualObjectPref;
	public GameObject virtualRealObjectPref;
	private GameObject  virtualRealObject;
	private GameObject virtualObject;

	public string reality;
	
	private Vector3 lastPosition;
	private float minimumMovement = 0.05f;
	
	// Use this for initialization
	void Start () {
	
	   CheckReality();
		
	}
	
	void Update(){
		
		// Same 0.05 threshold as the character, counted from the last position sent or received.
		if(Vector3.Distance(transform.position, lastPosition) > minimumMovement){
		lastPosition = transform.position;
		networkView.RPC("SetPosition",RPCMode.Others, transform.position);
		}
		
	}

	void CheckReality() {
      // The check runs once, from Start. On a matching side the object stays visible and physical;
      // otherwise the copy starts at the object's pose and takes its sprite color.
      if (reality == PlayerPrefs.GetString("playerType")) {	
	  } else {
        renderer.enabled = false;
		rigidbody2D.isKinematic = true;
		
	    virtualObject = (GameObject)Instantiate(virtualObjectPref, transform.position, transform.rotation);
		virtualObject.GetComponent<SpriteRenderer>().color = gameObject.GetComponent<SpriteRenderer>().color;
	  }
	}
	
	void OnCollisionEnter2D(Collision2D coll) {
		// Only an object that CheckReality gave a copy moves it, whatever the saved side is now.
		if (coll.rigidbody.gameObject.tag == "Player" && virtualObject != null) {
		   virtualObject.transform.position = transform.position;
		   virtualObject.transform.rotation = transform.rotation;
		}
	}
	
    void OnSerializeNetworkView(BitStream stream , NetworkMessageInfo info) {
	  if(stream.isWriting) {
		Vector3 position = transform.position;
		stream.Serialize(ref position);
	  }
	  else {
		Vector3 receivedPosition = Vector3.zero;
		stream.Serialize(ref receivedPosition);
		transform.position = receivedPosition;
		lastPosition = receivedPosition;
     }
	}
	
	[RPC]
	void SetPosition(Vector3 newPosition){
	   transform.position = newPosition;
	   lastPosition = newPosition;
		
	}
	
}
