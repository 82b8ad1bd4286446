using UnityEngine;

public class RotateTextToCamera : MonoBehaviour {

    public Transform cam;
    private Vector3 flipVec;

	// Use this for initialization
	void Start () {
        flipVec = new Vector3(0f, 180f, 0f);
    }
	
	// Update is called once per frame
	void Update () {
        // LookAt aims the forward axis at the camera. The 180° turn about Y makes the readable
        // side of the text face it instead.
        transform.LookAt(cam);
        transform.Rotate(flipVec);
    }
}
