/*
 * Builds a fixed pool of speed rays once and turns them on or off together. Start projects the
 * screen corners and a focus point, at the horizontal center and 80% of screen height, to the
 * rays' depth from the main camera. It then puts each ray on a random screen edge, aims it at the
 * focus and scales it by its distance to that point, leaving it inactive. Show restarts every ray
 * and shakes the camera; Hide asks each ray to fade out, and does so only if Show ran since the
 * last Hide.
 */
using System;
using UnityEngine;
using ThinksquirrelSoftware.Utilities;

public class SpeedRays : MonoSingleton<SpeedRays>
{
	//constants for speed ray amount and positions
	private const int RAYS_COUNT = 60;
	private const float SCALE_MIN = 0.5f;
	private const float SCALE_MAX = 0.8f;
	private const float CENTER_OFFSET_TO_TOP = 0.3f;
	
	public SpeedRay speedRayPrefab;
	private bool m_isPlaying;
	private SpeedRay[] m_rays = new SpeedRay[RAYS_COUNT];

	
	private void Start()
	{
		if (this.speedRayPrefab == null)
		{
			throw new ArgumentNullException("speedRayPrefab");
		}
		//some camera mathematic
		//arrangement speed rays around camera
		Camera mainCamera = Camera.mainCamera;
		Transform cameraTransform = mainCamera.transform;
		Transform raysParent = base.transform;
		// The parent's distance from the camera serves as the depth for every projected point, so
		// all corners and the focus share one depth.
		float distanceToCamera = Vector3.Distance(cameraTransform.position, raysParent.position);
		Vector3 leftBottom = mainCamera.ScreenToWorldPoint(new Vector3(0f, 0f, distanceToCamera));
		Vector3 leftTop = mainCamera.ScreenToWorldPoint(new Vector3(0f, mainCamera.pixelHeight, distanceToCamera));
		Vector3 rightBottom = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth, 0f, distanceToCamera));
		Vector3 rightTop = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth, mainCamera.pixelHeight, distanceToCamera));
		Vector3 focusPoint = mainCamera.ScreenToWorldPoint(new Vector3(mainCamera.pixelWidth / 2f, mainCamera.pixelHeight * 0.8f, distanceToCamera));
		for (int i = 0; i < this.m_rays.Length; i++)
		{
			GameObject rayObject = UnityEngine.Object.Instantiate(this.speedRayPrefab.gameObject) as GameObject;
			Transform rayTransform = rayObject.transform;
			rayTransform.parent = raysParent;
			rayTransform.position = this.SelectRayPosition(leftBottom, leftTop, rightBottom, rightTop);
			Vector3 toFocusPoint = focusPoint - rayTransform.position;
			// LookRotation with the camera's forward and the direction to the focus as up keeps
			// each ray facing along the view, with its local up axis pointing at the focus.
			rayTransform.rotation = Quaternion.LookRotation(cameraTransform.forward, toFocusPoint);
			// Rays farther from the focus get larger; a ray 10 units away gets a scale between 5
			// and 8.
			float scale = UnityEngine.Random.Range(SCALE_MIN, SCALE_MAX) * toFocusPoint.magnitude;
			rayTransform.localScale = new Vector3(scale, scale, scale);
			this.m_rays[i] = rayObject.GetComponent<SpeedRay>();
			rayObject.SetActiveRecursively(false);
		}
	}
	
	//random position on one of the screen edges
	private Vector3 SelectRayPosition(Vector3 leftBottom, Vector3 leftTop, Vector3 rightBottom, Vector3 rightTop)
	{
		// Integer Random.Range excludes its upper bound, giving 0 to 3: left edge, right edge,
		// bottom edge, top edge.
		switch (UnityEngine.Random.Range(0, 4))
		{
		case 0:
			return Vector3.Lerp(leftBottom, leftTop, UnityEngine.Random.value);
		case 1:
			return Vector3.Lerp(rightBottom, rightTop, UnityEngine.Random.value);
		case 2:
			return Vector3.Lerp(leftBottom, rightBottom, UnityEngine.Random.value);
		case 3:
			return Vector3.Lerp(leftTop, rightTop, UnityEngine.Random.value);
		default:
			throw new ApplicationException("Wrong Random value");
		}
	}
	
	//make speed rays act and show, and shake it
	public void Show()
	{
		for (int i = 0; i < this.m_rays.Length; i++)
		{
			this.m_rays[i].ActivateAndStart();
		}
		this.m_isPlaying = true;
		CameraShake.Shake();
	}
	
	//same but for hiding
	public void Hide()
	{
		if (this.m_isPlaying)
		{
			for (int i = 0; i < this.m_rays.Length; i++)
			{
				this.m_rays[i].StopAndDeactivate();
			}
			this.m_isPlaying = false;
		}
	}
}
