using UnityEngine;

/// <summary>
/// The player's movement component. PreprationScene turns it on in VR once the scene has faded in;
/// nothing else is called on it.
/// </summary>
public class MSPFps : MonoBehaviour {
}
