/*
 * Drives a networked 2D player: each frame it decides from its reality string and the network role
 * whether this peer steers it, turns W, A and D into forces on its rigidbody, and sends its
 * position to other peers once it has moved far enough. Received positions overwrite both the
 * transform and lastPosition, so a position is not echoed back. A downward raycast at the end of
 * Update sets the jump flag used on the next frame.
 */
using UnityEngine;

public class CharacterController : MonoBehaviour {

	public float runSpeed;
	public float jumpPower;
	public string reality;
	public bool controlable = true;
	
	private Vector3 lastPosition;
	private float minimumMovement = 0.05f;
	private Ray2D ray;
	
	public AudioClip jumpSound;
	public AudioClip walkSound;
	private AudioSource source;
	
	bool jump = true;
	// Use this for initialization
	void Start () {
		ray = new Ray2D(transform.position, -Vector2.up);
		
		source = this.gameObject.AddComponent<AudioSource>();
	
	}
	
	/// <summary>
	/// Black is steered by the client and White by the server; the other peer makes its copy
	/// kinematic, so only received positions move it there. With any other reality string, or with
	/// no network running, controlable keeps its last value, which starts as true.
	/// </summary>
	void CheckControlable() {
	
	    if (reality == "Black" && Network.isClient) {
		
		controlable = true;
	 	
	 	} 
		 
	    if (reality == "White" && Network.isServer) {
		
		controlable = true;
	 	
	 	} 
		
		if (Network.isClient && reality == "White") {
			rigidbody2D.isKinematic = true;
			controlable = false;
		}
	    
        if (reality == "Black" && Network.isServer) {
			rigidbody2D.isKinematic = true;
			controlable = false;
		}
		
	}

	// Update is called once per frame
	void Update () {
		
		CheckControlable();
		
		if ( controlable == false ) {
		
		return;
		
		}
			
		if(Input.GetKeyDown(KeyCode.W) && jump) {
			source.audio.clip = jumpSound;
			source.Play();
			rigidbody2D.AddForce(Vector2.up * jumpPower);
			jump = false;
		}
		
		// On the ground, A and D push at runSpeed and turn the sprite by negating localScale.x. In
		// the air they push at a third of it without turning, so a runSpeed of 30 becomes 10.
		if (jump) {
		    if (Input.GetKey(KeyCode.A)) {
			   rigidbody2D.AddForce(-Vector2.right * runSpeed);
			   Vector3 theScale = transform.localScale;
			   if (theScale.x > 0){
		            theScale.x *= -1;
		            transform.localScale = theScale;
	            }
		    }
			
		    if(Input.GetKey(KeyCode.D)) { 
			    rigidbody2D.AddForce(Vector2.right * runSpeed);
				Vector3 theScale = transform.localScale;
		       if (transform.localScale.x < 0) {
		            theScale.x *= -1;
		            transform.localScale = theScale;
	            }
		    }
		} else {
			  if (Input.GetKey(KeyCode.A)) {
			     rigidbody2D.AddForce(-Vector2.right * (runSpeed/3));
		      }
				 
		      if(Input.GetKey(KeyCode.D)) { 
			     rigidbody2D.AddForce(Vector2.right * (runSpeed/3));
		      }
		}
		
		// lastPosition changes only when a position is sent or received, so small steps add up: three moves of
		// 0.02 send once the total passes 0.05.
		if(Vector3.Distance(transform.position, lastPosition) > minimumMovement){
		lastPosition = transform.position;
		networkView.RPC("SetPosition",RPCMode.Others, transform.position);
		}
		
		   // Casts 2 units down. The last hit in the array decides the result: jump is true only
		   // if that hit's rigidbody is tagged Map, and it stays unchanged when nothing is hit.
		   var hits = Physics2D.RaycastAll(transform.position, -Vector2.up, 2);
		
           for (int i =0; i < hits.Length; i++ ) {
		      if (hits[i].rigidbody != null && hits[i].rigidbody.gameObject.tag == "Map") {
		        jump = true;					
			      }
			           else {
			            jump = false;
			           }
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
