/*
 * Draws a green line from tf1 to tf2 every frame, bending into a right-angled elbow when their
 * heights differ by more than 1.
 */
using UnityEngine;

public class test : UnityEngine.MonoBehaviour
{
    public Transform tf1;
    public Transform tf2;

    private LineRenderer line;

    void Start()   
    {    
        line = GetComponent<LineRenderer>();    
        if (line == null)    
        {
            line = gameObject.AddComponent<LineRenderer>();
        }
         
        // The material is created in code, so the line renders without an assigned asset.
        line.material = new Material(Shader.Find("Sprites/Default"));        
        line.startColor = Color.green;     
        line.endColor = Color.green;        
        line.startWidth = 0.1f;      
        line.endWidth = 0.1f;   
        DrawLine();

    } 

    void Update()   
    { 
        DrawLine();
    }    /// <summary>    /// 绘制线段    /// </summary>   
    private void DrawLine()   
    {    
        if (line != null)      
        {     
            // 设置有多少个点  
            if (Mathf.Abs(tf1.position.y- tf2.position.y)>1)
            {
                // Converting to Vector2 drops z, so the line lies at z 0.
                Vector2 p1 = tf1.position;
                Vector2 p2 = tf2.position;
                // Elbow path: horizontal to the midpoint x, vertical, then horizontal again. With
                // tf1 at (0,0) and tf2 at (4,3), the points are (0,0), (2,0), (2,3), (4,3).
                line.positionCount = 4;
                line.SetPosition(0,p1);
                line.SetPosition(1, new Vector2(tf1.position.x+(tf2.position.x-tf1.position.x)/2, tf1.position.y));
                line.SetPosition(2, new Vector2(tf1.position.x+(tf2.position.x-tf1.position.x)/2, tf2.position.y));
                line.SetPosition(3, p2);
            }
            else
            {
                line.positionCount = 2;
                Vector2 p1 = tf1.position;
                Vector2 p2 = tf2.position;
                line.SetPosition(0, p1);
                line.SetPosition(1, p2);
            }
            
      
        }   
    }

}
