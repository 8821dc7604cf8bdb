/*
 * Drives a simple enemy that walks to where it last saw the player and hits the player when close.
 * Each frame, IAControl updates sight and that point and sets InputCommand. AIMove turns the
 * command into a forward velocity, Update applies it with a downward push, and AvatarAnimation
 * picks walk or idle. Hit applies damage behind the TBHA cooldown and swaps the enemy for DeadBody
 * at zero health.
 */
using UnityEngine;

public class MSPSimpleIA : MonoBehaviour {

	public GameObject DeadBody;
	public GameObject SplatHit;
	public float MoveSpeed = 5;
	public float TimeBeforeHitAgain = 1;
	public int IAHealth = 15;
	public float IADistanceDetection = 10;
	public float IAHitDistance = 1.5f;
	public Transform IAHead;
	public Transform Avatar;
	private float inputModifyFactor;
	private Vector2 InputCommand;
	/// <summary>
	/// Cooldown in seconds. Hit only deals damage while it is exactly 0, and Update counts it down
	/// and clamps it to 0.
	/// </summary>
	private float TBHA;
	private Vector3 targetVelocity=new Vector3();
	public Transform Player;
	Vector3 OldPlayerPosition;
	bool playerInAim ;

	void Start(){
		Player = GameObject.Find ("Player").transform;
		// Seeding with its own position puts the first distance at 0, under IAHitDistance, so the
		// enemy stands still until it sees the player.
		OldPlayerPosition = transform.position;
	}

	void Update(){
		IAControl ();
		AIMove ();
		transform.position += targetVelocity * MoveSpeed * Time.smoothDeltaTime;
		// Pushes down by mass times frame time as a velocity change, acting as extra gravity along
		// the local down axis.
		GetComponent<Rigidbody> ().AddForce ((transform.up * -GetComponent<Rigidbody> ().mass) * Time.smoothDeltaTime, ForceMode.VelocityChange);
		AvatarAnimation ();
		if (TBHA > 0) {
			TBHA -= Time.deltaTime;
		} else if (TBHA < 0) {
			TBHA = 0;
		}
	}

	void IAControl(){
		if(Player && Vector3.Distance (Player.position, transform.position) < IADistanceDetection){
			RaycastHit hit;
			Physics.Raycast (IAHead.position, Player.position - transform.position,out hit, IADistanceDetection);
			Debug.DrawLine (IAHead.position, hit.point, Color.red);

			if(hit.collider == Player.GetComponent<Collider>()){
				// Keeps the enemy's own height, so rotation and distance stay on the horizontal
				// plane.
				OldPlayerPosition = new Vector3 (Player.position.x, transform.position.y, Player.position.z);
				playerInAim = true;
			}else{
				playerInAim = false;
			}

		}else{
			playerInAim = false;
		}

		if (Vector3.Distance (OldPlayerPosition, transform.position) > IAHitDistance) {
			//target are too far away to shoot, move to new pos
			AIRotate ();
			InputCommand = new Vector2 (0, 1);
		} else {
			//target in front of ia
			if (playerInAim) {
				AIRotate ();
				ProxyHit ();
			}
			InputCommand = new Vector2 (0, 0);
		}

	}

	void AIMove(){
		targetVelocity = transform.TransformDirection (new Vector3 (0, 0, InputCommand.y));
	}

	void AIRotate(){
		Quaternion saveRot=Quaternion.LookRotation (OldPlayerPosition - transform.position, transform.up);
		transform.rotation = Quaternion.Slerp (transform.rotation, saveRot, Time.smoothDeltaTime*5f);
	}

	void ProxyHit(){
		if(Player)
		Player.SendMessage ("Hit", 2, SendMessageOptions.DontRequireReceiver);
	}

	public void Hit(int power){
		if (TBHA == 0) {
			IAHealth -= power;
			TBHA = TimeBeforeHitAgain;
		}
		if (IAHealth <= 0) {
			// The person is dead
			// see dead Pic
			Instantiate(DeadBody,transform.position,transform.rotation);
			// replace ia by dead person
			Destroy (this.gameObject);
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.color = Color.white;
		//sphere in front of ia
		Gizmos.DrawWireSphere(transform.TransformPoint(new Vector3(0,0,0.25f)),0.25f);
	}

	void AvatarAnimation(){
		if (InputCommand.magnitude == 0) {
			Avatar.GetComponent<Animation> ().CrossFade ("PIdle2Shoot");
		} else {
			Avatar.GetComponent<Animation> () ["PWalk2W"].speed = InputCommand.y;
			Avatar.GetComponent<Animation> ().CrossFade ("PWalk2W");
		}
	}

}
