/*
 * Moves the camera after a target, with its own static Instance. ResetCamera snaps it into place
 * immediately, and LateUpdate either fixes the main camera in an orthographic overview or eases
 * the camera along a spline.
 */
using UnityEngine;

public class MenuCameraControl : MonoBehaviour {

    /// <summary>
    /// Assigned in Awake, so it points at the last instance to awaken.
    /// </summary>
    public static MenuCameraControl Instance;
	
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
		// Weight 1 makes Lerp and Slerp return their end values, so the camera jumps to 1 right, 2
		// up and 8 back from the target and faces 1 unit ahead of it.
		transform.position = Vector3.Lerp(transform.position, target.position + new Vector3(1, 2, -8), 1.0f);
		
		Quaternion lookRot = Quaternion.LookRotation(target.position + new Vector3(1, 0, 0) - transform.position);
		transform.rotation = Quaternion.Slerp(transform.rotation, lookRot, 1.0f);
	}

    // Update is called once per frame
    void LateUpdate()
    {
        if (!target)
            return;

        if (isOverview)
        {
            // Overview mode reapplies fixed main camera settings every frame and returns before
            // any following.
            Camera.main.isOrthoGraphic = true;
            Camera.main.orthographicSize = 40;
            Camera.main.farClipPlane = 500;
            Camera.main.transform.position = new Vector3(-164.0f, 48.4f, -16.2f);
            Camera.main.transform.rotation = Quaternion.Euler(15, 77, 8);
            return;
        }

        if (_CameraSpline)
        {
            float t = _CameraSpline.GetClosestPointParam(target.position, 5, 0, 1, 0.01f);
            Vector3 followPos = _CameraSpline.GetPositionOnSpline(t);
            float dist = Vector3.Distance(followPos, _Transform.position);
            // The rate shrinks with distance, clamped between 2.5 and 5. A gap of 0 gives 5 per
            // second, 1.5 gives 3.5, and 3 or more gives 2.5.
            _Transform.position = Vector3.Lerp(_Transform.position, followPos, Time.deltaTime * Mathf.Clamp(5 - dist, 2.5f, 5f));

            Quaternion lookRot = Quaternion.LookRotation(target.position + new Vector3(2, 0, 0) - _Transform.position);
            _Transform.rotation = Quaternion.Slerp(_Transform.rotation, lookRot, Time.deltaTime * 3);
            // Overrides the eased rotation above, so the camera ends each frame facing MenuBike.
            this.gameObject.transform.LookAt(MenuBike);
        }
    }
}
