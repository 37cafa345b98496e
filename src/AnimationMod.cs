/*
 * Holds one named clip stopped at start, sets its speed and direction, then plays it after _Delay
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class AnimationMod : MonoBehaviour
{
	public string _ClipName;
	public bool _Reverse = false;
	public float _Delay = 0.0f;
	public float _Speed = 1.0f;
	
	IEnumerator Start()
	{
		animation.Stop();
		
		if(_Reverse)
		{
			// A negative speed runs the clip backwards, so its time is moved to the clip's end for
			// playback to start from the last frame.
			animation[_ClipName].speed = -_Speed;
			animation[_ClipName].time = animation[_ClipName].length;
		}
		else
			animation[_ClipName].speed = _Speed;
		
		yield return new WaitForSeconds(_Delay);
		
		animation.Play(_ClipName);
	}
}
