/*
 * Declares action kinds with explicit integer codes; Frame and Sound skip the values 1 to 9.
 */
using DragonBones;
using UnityEngine;
namespace DragonBones
{
    public enum Actiontype
    {
        Play = 0,
        Frame = 10,
        Sound = 11
    }
}
