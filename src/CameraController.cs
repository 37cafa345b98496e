/*
 * Moves the camera after a target. ResetCamera snaps it into place at once. LateUpdate runs after
 * that frame's movement and either fixes the main camera in an orthographic overview or eases the
 * camera along a spline toward the target.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {
	/// <summary>
	/// Assigned in Awake, so it refers to the most recently awakened instance.
	/// </summary>
	public static CameraController Instance;
	
	public Transform target;
	public Transform MenuBike;
	public bool isOverview;
	public Spline _CameraSpline;
	
	private Transform _Transform;
	
	void Awake()
	{
		Instance = this;
		
		_Transform = transform;
	}
	
	public void ResetCamera(Transform t)
	{
		target = t;
		// Lerp and Slerp with weight 1 return their end values, so this is a hard snap to 1 right,
		// 2 up and 8 back from the target, facing 1 unit ahead of it.
		transform.position = Vector3.Lerp(transform.position, target.position + new Vector3(1, 2, -8), 1.0f);
		
		Quaternion lookRot = Quaternion.LookRotation(target.position + new Vector3(1, 0, 0) - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, lookRot, 1.0f);
	}
	
	// Update is called once per frame
	void LateUpdate ()
	{
		if(!target)
			return;
		
		if(isOverview)
		{
			// Overview mode overwrites the main camera's settings every frame and skips the spline
			// follow.
			Camera.main.isOrthoGraphic = true;
			Camera.main.orthographicSize = 40;
			Camera.main.farClipPlane = 500;
			Camera.main.transform.position = new Vector3(-164.0f, 48.4f, -16.2f);
			Camera.main.transform.rotation = Quaternion.Euler(15, 77, 8);
			return;
		}
		
		if(_CameraSpline)
		{
			float t = _CameraSpline.GetClosestPointParam(target.position, 5, 0, 1, 0.01f);
			Vector3 followPos = _CameraSpline.GetPositionOnSpline(t);
			float dist = Vector3.Distance(followPos, _Transform.position);
			// The follow rate drops as the camera falls behind. At distance 0 it is 5 per second,
			// at distance 1 it is 4, and from 2.5 on it is clamped to 2.5.
			_Transform.position = Vector3.Lerp(_Transform.position, followPos, Time.deltaTime * Mathf.Clamp(5 - dist, 2.5f, 5f));
			
			Quaternion lookRot = Quaternion.LookRotation(target.position + new Vector3(2, 0, 0) - _Transform.position);
			_Transform.rotation = Quaternion.Slerp(_Transform.rotation, lookRot, Time.deltaTime * 3);
            // This LookAt replaces the rotation just eased toward the target, so the camera ends
            // each frame facing MenuBike.
            gameObject.transform.LookAt(MenuBike);
		}
	}
}
