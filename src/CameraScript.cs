using UnityEngine;

public class CameraScript : MonoBehaviour 
{
    //Transform which is being followed
    public Transform target;
    //The camera position relative to the target
    private Vector3 offset;

	/// <summary>
	/// The offset is captured once, so the camera keeps a fixed world offset and ignores the
	/// target's rotation.
	/// </summary>
	void Start () 
    {
        //Stores the offset upon starting
        offset = transform.position - target.position;
	}

    void Update ()
    {
        //If the target exists
        if (target)
        {
            //Sets the transform position to the target's + offset
            transform.position = target.position + offset;
        }
    }
}
