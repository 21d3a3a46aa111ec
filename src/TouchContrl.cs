/*
 * Holds a single static list of finger IDs that any code can read or change.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.EventSystems;

#region touch
public class TouchContrl
{
    public static List<int> FingerIDList = new List<int>();
}
#endregion
