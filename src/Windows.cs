/*
 * Makes this object follow the main camera on x, with Offset added, clamped to the range Left to
 * Right. For example, with Left 6, Right 21 and Offset 0, a camera at x 3 puts it at 6, and a
 * camera at x 25 puts it at 21.
 */
using UnityEngine;

public class Windows : MonoBehaviour
{
    Transform MainCam;
    public float Left= 6;
    public float Right = 21;
	// Use this for initialization
	void Start ()
    {
        // The camera is found once through SceneContrl, which must exist when Start runs.
        MainCam = GameObject.Find("SceneContrl").GetComponent<SceneContrl>().MainCamera.transform;
        FollowCamera();
    }
	
	// Update is called once per frame
	void Update ()
    {
        FollowCamera();
    }
    public float Offset;
    void FollowCamera()
    {
        if (MainCam.position.x > Left && MainCam.position.x < Right)
        {
            transform.position = new Vector3(MainCam.position.x + Offset, transform.position.y, transform.position.z);
        }
        else if (MainCam.position.x <= Left)
        {
            transform.position = new Vector3(Left + Offset, transform.position.y, transform.position.z);
        }
        if (MainCam.position.x >= Right)
        {
            transform.position = new Vector3(Right + Offset, transform.position.y, transform.position.z);
        }
    }
}
