using UnityEngine;

public class ScrollAttribe : MonoBehaviour {

    public int index;
    public float Speed;
    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}

    /// <summary>
    /// An index past the list is ignored. A picture that failed to load gives a null texture.
    /// </summary>
    public void GetInfo()
    {
        if (index < transform.parent.GetComponent<Scrolls>().URL.Length)
        {
            transform.GetChild(0).GetComponent<MeshRenderer>().material.mainTexture = transform.parent.GetComponent<Scrolls>().Pic[index];
        }
    }
    
}
