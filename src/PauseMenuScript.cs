/*
 * A static pause flag; while it is true, the level timer stops counting.
 */
using UnityEngine;

public class PauseMenuScript : MonoBehaviour
{
	public static bool isGamePaused;
}
