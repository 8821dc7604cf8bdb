/*
 * Component that only stores a public height value for others.
 */
using UnityEngine;

public class SetPlayerHeight : MonoBehaviour
{
    
    public float height;
    
}
