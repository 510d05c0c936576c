/*
 * Each frame after updates, projects two world-space markers through the source camera and sets
 * this camera's viewport rect and orthographic size from them. Start caches this camera and falls
 * back to the main camera when no source is set.
 */
using UnityEngine;

/// <summary>
/// Attaching this script to a camera will make it sync its orthographic size to always match the specified source camera, keeping the same viewport rectangle that it had initially.
/// This is extremely useful if you have a picture-in-picture style setup, for example a transparent UI camera in front of a 3D world with a photo behind it.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;
	Camera mCam;

	void Start ()
	{
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		// Without both markers, the rect and size stay as they are.
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Dividing screen pixels by screen size gives 0 to 1 viewport values, and y starts at
			// the bottom marker. Example: on a 1000x500 screen, tl (100,400) and br (300,100) give
			// the rect (0.1, 0.2, 0.2, 0.6).
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// With fullSize 1 and a height of 0.6, the size is 0.6.
			float size = fullSize * rect.height;

			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
