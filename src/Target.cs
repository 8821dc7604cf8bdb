/*
 * Raises a target while the TargetSocle player is within 10 units and the target has taken five
 * hits or fewer. Otherwise it folds to -90 degrees, and leaving that range resets the hit count.
 */
using UnityEngine;

public class Target : MonoBehaviour {

	public int hit;

	void Update(){

		float Distance = Vector3.Distance(this.transform.position,TargetSocle.target.transform.position);
		if (Distance < 10 && hit <= 5)
			this.transform.localRotation = Quaternion.Slerp(this.transform.localRotation, Quaternion.Euler(new Vector3(0, 0, 0)), 0.3f);
		else if (Distance >= 10) {
			this.transform.localRotation = Quaternion.Slerp(this.transform.localRotation, Quaternion.Euler(new Vector3(-90, 0, 0)), 0.5f);
			hit = 0;
		} else if (hit > 5 && Distance < 10)
			this.transform.localRotation = Quaternion.Slerp(this.transform.localRotation, Quaternion.Euler(new Vector3(-90, 0, 0)), 0.5f);
	}

	public void Hit(int PowerofWeapon){
		hit += 1;
	}
}
