/*
 * Pans this object's camera with a one-finger drag. Each Moved frame adds the touch delta, scaled
 * by Time.deltaTime and MoveSpeed, to a stored position, then clamps x and y and fixes z.
 */
using UnityEngine;

public class Move_Scal : MonoBehaviour {

    public float MoveSpeed = -1f;

    private Vector2 m_screenpoint1;

    Vector2 v;

    private Camera m_Camera;

    private Vector3 m_CameraPosition;
    /// <summary>
    /// Bounds for the clamp below.
    /// </summary>
    float xMin = -15.3f, yMax = 8, xMax = 10.9f, yMin = -4;
    void Start () {

        m_Camera = this.GetComponent<Camera>();

        m_CameraPosition = m_Camera.transform.position;
    }
	void Update () {
        // Touches with two or more fingers are ignored.
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                m_screenpoint1 = Input.GetTouch(0).position;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                // For example, a delta of (10,0) at deltaTime 0.02 with MoveSpeed -1 moves the
                // camera by -0.2 on x, opposite to the finger.
                v.x = Input.GetTouch(0).deltaPosition.x * Time.deltaTime;
                v.y = Input.GetTouch(0).deltaPosition.y * Time.deltaTime;
                m_CameraPosition += new Vector3(v.x, v.y, 0)*MoveSpeed;

                m_CameraPosition = new Vector3(Mathf.Clamp(m_CameraPosition.x, xMin, xMax), Mathf.Clamp(m_CameraPosition.y, yMin, yMax), -14.79633f);

                transform.position = m_CameraPosition;
            }
        }
    }
}
