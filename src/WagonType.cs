/*
 * Holds a wagon's ticket type and its three window anchors; the flags record which windows are
 * already taken.
 */
using UnityEngine;

public class WagonType : MonoBehaviour 
{
	public int type;

	public Transform[] windows;

	[HideInInspector]
	public bool window_1;
	[HideInInspector]
	public bool window_2;
	[HideInInspector]
	public bool window_3;
}
