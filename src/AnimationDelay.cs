/*
 * Stops the object's animation at start, then plays its default clip after _Delay seconds.
 */
using UnityEngine;
using System.Collections;

public class AnimationDelay : MonoBehaviour
{
	public float _Delay;
	
	IEnumerator Start()
	{
		animation.Stop();
		
		yield return new WaitForSeconds(_Delay);
		
		animation.Play();
	}
}
