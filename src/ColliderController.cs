/*
 * Static, instance-free storage for a ground collider plus shared lists of area colliders, cliff
 * colliders and characters.
 */
using UnityEngine;
using System.Collections.Generic;

public class ColliderController{

	public static Collider2D GroundArea;
    public static List<Collider2D> AreaList = new List<Collider2D>();
	public static List<Collider2D> cliffArea = new List<Collider2D>();
	public static List<character> Characters = new List<character>();


}
