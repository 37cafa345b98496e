/*
 * Plays a randomly chosen clip from the list through the object's AudioSource each time a
 * collision begins.
 */
using UnityEngine;

public class PlaySoundOnCollision : MonoBehaviour {
	
	private AudioSource _AudioSource;
	
	
	public AudioClip[] _AudioToPlay;
	// Use this for initialization
	void Awake () 
	{
		_AudioSource = audio;
	}
	
	void OnCollisionEnter(Collision collision)
	{
		_AudioSource.PlayOneShot(_AudioToPlay[Random.Range(0,_AudioToPlay.Length)]);
	}
}
