using UnityEngine;
using UnityEngine.Events;
public class TouchDrag : MonoBehaviour
{
    /// <summary>
    /// These fields are not read by anything in this class.
    /// </summary>
    private Touch[] touches;
    private int FingerId;
    [SerializeField]
    private float speed;
    // Use this for initialization
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
      
    }
}
