/*
 * Each frame, fits this camera's viewport to the screen area between two world-space corner
 * transforms, as seen by a source camera. It also scales the orthographic size to match that
 * area's height.
 */
using UnityEngine;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1.0f;
	
	private Camera mCam;
	
	void Start()
	{
		mCam = GetComponent<Camera>();
		
		if (sourceCamera == null)
			sourceCamera = Camera.main;
	}

	void LateUpdate()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);
			// The values are fractions of the screen. The rect starts at the bottom-right's y
			// because screen y grows upward.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height,
				(br.x - tl.x) / Screen.width, (tl.y - br.y) /  Screen.height);
			
			// For example, with fullSize 1 and a rect half the screen tall, the size becomes 0.5.
			float size = fullSize * rect.height;
			
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
