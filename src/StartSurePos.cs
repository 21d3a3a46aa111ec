/*
 * Runs once, in edit mode as well as play mode, to set this object's z from how far its lowest
 * point sits below the top of the camera view. It then removes the component itself. Start picks
 * that point by the chosen Gift mode, SortingInOrder turns its y into z, and the object's x and y
 * are left unchanged.
 */
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class StartSurePos : MonoBehaviour
{
    public enum Gift
    {
       Renderer,
       Collider,
       Position,
       LocalPosition,
       Collider2d
    }
    [SerializeField,Header("依据")]
    Gift accordingto;
    /// <summary>
    /// A y of float.MaxValue marks "no point found"; SortingInOrder then returns 0, for example in
    /// Renderer mode when there are no renderers.
    /// </summary>
    Vector3 Center = new Vector3( 0, float.MaxValue,0); 
    // Start is called before the first frame update
    void Start()
    {
        print("****print(Screen.height);"+ Screen.height+"---"+Screen.width);
        switch (accordingto)
        {
            case Gift.Renderer:
                Renderer rd = this.transform.GetComponent<Renderer>();
                if (rd != null)
                {
                    renderers.Add(rd);
                }
                Util.CommonUtil.FindChildAll<Renderer>(transform, ref renderers);
                for (int i = 0; i < renderers.Count; i++)
                {
                    vectors.Add(GetBottomPos(renderers[i].bounds));
                }
                // Keeps the bottom point with the lowest y among all the renderers.
                for (int i = 0; i < vectors.Count; i++)
                {
                    if(vectors[i].y< Center.y)
                    {
                        Center = vectors[i];
                    }
                }
                break;
            case Gift.Collider:
                Center = GetBottomPos(GetComponent<Collider>().bounds);
                break;
            case Gift.Position:
                Center = GetBottomPos(transform,false);
                break;
            case Gift.LocalPosition:
                Center = GetBottomPos(transform, true);
                break;
            case Gift.Collider2d:
                Center = GetBottomPos(GetComponent<Collider2D>().bounds);
                break;
        }

        transform.position =new Vector3(transform.position.x, transform.position.y, SortingInOrder()) ;
        // DestroyImmediate is used because Destroy is not allowed outside play mode.
        DestroyImmediate(this);
    }

    // Update is called once per frame
    void Update()
    {
    }
    private List<Renderer> renderers = new List<Renderer>();
    private List<Vector3> vectors = new List<Vector3>();
    Vector2 GetBottomPos(Bounds bounds)
    {
     // This is the bottom-centre of the bounds. The Vector2 becomes a Vector3 with z 0 when stored
     // in Center.
     return  new Vector2(bounds.center.x, bounds.min.y);
    }
    Vector2 GetBottomPos(Transform tf, bool UseLocal=false)
    {
        if(UseLocal)
            return tf.localPosition;
       
        return tf.position;
    }
    float SortingInOrder()
    {
        if (Center.y != float.MaxValue)
            return 1-(Mathf.Abs(Center.y - ScreenMaxY() ) / 10 );
        else
            return 0;
    }
    float ScreenMaxY()
    {
        // Screen point (0, Screen.height) maps to the top edge of the view; this needs
        // Camera.main.
        return Camera.main.ScreenToWorldPoint(Vector2.up * Screen.height).y;
    }
}
