/*
 * Serializable value that holds a name, a local Euler rotation and a positional offset.
 */
using DragonBones;
using UnityEngine;
[System.Serializable]
public struct InPointVesselObj
{
    public string name;
    public Vector3 localEulerAngles;
    public Vector3 offset;
}
