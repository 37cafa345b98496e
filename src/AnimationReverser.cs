/*
 * Plays the named clip backwards, starting from its last frame, as soon as the object starts.
 */
using UnityEngine;

public class AnimationReverser : MonoBehaviour
{
	public string _ClipName;
	
	// Use this for initialization
	void Start ()
	{
		animation[_ClipName].speed = -1;
		animation[_ClipName].time = animation[_ClipName].length;
		animation.Play(_ClipName);
	}
}
