/*
 * Holds a single static flag, BGG, that any script can read.
 */
using UnityEngine;

public class BGScript : MonoBehaviour
{
	public static bool BGG;
}
