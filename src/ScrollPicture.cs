using UnityEngine;

public class ScrollPicture : MonoBehaviour {

    public float speed;


    Material mat;
	// Use this for initialization
	void Start () {
        mat = transform.GetChild(0).GetComponent<MeshRenderer>().material;

    }
	
	// Update is called once per frame
	void Update () {
        // Mathf.Repeat keeps the offset in [0,1). At speed 0.1 the texture wraps once every 10
        // seconds.
        mat.mainTextureOffset = new Vector2(0, Mathf.Repeat(Time.time * speed, 1f));
    }
}
