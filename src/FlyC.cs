using UnityEngine;

/// <summary>
/// The flying machine's controls. SimpleRotate spins its rotors with throttle.
/// </summary>
public class FlyC : MonoBehaviour {
	public static float throttle;
}
