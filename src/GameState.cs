/*
 * Static flags and an ID held once for the whole game, not per instance.
 */
using UnityEngine;

public class GameState : MonoBehaviour {

	public static bool DragCharacter;
	public static bool OpenCharacterList;
	public static int CharacterID;

}
