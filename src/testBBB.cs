/*
 * Start is a coroutine that waits one frame and then does nothing else.
 */
using Newtonsoft.Json;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
public class testBBB : MonoBehaviour
{
    
    IEnumerator Start()
    {
        yield   return null;
    }
}
