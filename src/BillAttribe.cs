/*
 * Animates a billboard while the player, found once in Start, is within 5 units, and on GetInfo
 * copies the link and picture at index from the parent BillBoard.
 */
using UnityEngine;

public class BillAttribe : MonoBehaviour {

	public int index;
	public string link;
	public Texture2D[] TapHere;
	private Material mat;
	public float Speed;

	private Transform Player;

	void Start(){
		mat = transform.GetChild (1).GetComponent<MeshRenderer> ().material;
		Player = GameObject.Find ("AllPrefabs/Player").transform;
	}

	void Update(){
		if (Vector3.Distance (transform.position, Player.position) < 5) {
			// PingPong over 0..2 truncates to frame 0 or 1, and to 2 exactly at a peak.
			mat.mainTexture = TapHere [(int)Mathf.PingPong (Time.time * Speed, 2)];
			transform.GetChild (0).GetComponent<MeshRenderer> ().materials[2].color = new Color (1,1,(Mathf.PingPong(Time.time*5,1)),1);
		}
	}

	public void GetInfo(){
		if (index < transform.parent.GetComponent<BillBoard> ().URL.Length) {
			link = transform.parent.GetComponent<BillBoard> ().URL [index];
			transform.GetChild (0).GetComponent<MeshRenderer> ().materials [2].mainTexture = transform.parent.GetComponent<BillBoard> ().Pic [index];

		}
	}
}
