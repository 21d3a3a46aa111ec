using UnityEngine;

/// <summary>
/// Declaring its own Start replaces Container's private Start, so children present at load are not
/// sent to ComeIn.
/// </summary>
public class Cliff_Points : Container
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
