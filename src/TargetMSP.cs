/*
 * Stands upright near the TargetSocle player, within 10 units, until a sixth hit, then lies flat
 * at -90 degrees on X. Moving 10 units or more away both lowers it and clears the count.
 */
using UnityEngine;

public class TargetMSP : MonoBehaviour {

	public int hit;

	// Update is called once per frame
	void Update() {

		float Distance = Vector3.Distance(this.transform.position,TargetSocle.target.transform.position);
		if (Distance < 10 && hit <= 5)
			this.transform.localRotation = Quaternion.Slerp(this.transform.localRotation, Quaternion.Euler(new Vector3(0, 0, 0)), 0.3f);
		else if (Distance >= 10) {
			this.transform.localRotation = Quaternion.Slerp(this.transform.localRotation, Quaternion.Euler(new Vector3(-90, 0, 0)), 0.5f);
			hit = 0;
		} else if (hit > 5 && Distance < 10)
			this.transform.localRotation = Quaternion.Slerp(this.transform.localRotation, Quaternion.Euler(new Vector3(-90, 0, 0)), 0.5f);
	}

	/// <summary>
	/// Counts hits only; weapon power is ignored.
	/// </summary>
	public void Hit(int PowerofWeapon){
		hit += 1;
	}
}
