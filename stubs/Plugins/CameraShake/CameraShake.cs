// Stands in for Thinksquirrel's CameraShake: Shake() jolts the cameras briefly and raises allCameraShakesCompleted when every shake is over.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace ThinksquirrelSoftware.Utilities
{
	public class CameraShake : MonoBehaviour
	{
		private const float SHAKE_DURATION = 0.5f;
		private const float SHAKE_AMPLITUDE = 0.1f;

		private static CameraShake s_instance;

		// The cameras to shake; none means the main camera.
		public List<Camera> cameras = new List<Camera>();

		private readonly List<float> m_shakesLeft = new List<float>();
		private readonly List<Transform> m_shaken = new List<Transform>();
		private readonly List<Vector3> m_offsets = new List<Vector3>();
		private float m_shakeTime;

		public event Action allCameraShakesCompleted;

		public static CameraShake instance
		{
			get { return (s_instance != null) ? s_instance : null; }
		}

		// Starts one more shake of the cameras.
		public static void Shake()
		{
			CameraShake shake = instance;
			if (shake == null)
			{
				return;
			}
			Debug.Log("CameraShake: shaking the cameras for " + SHAKE_DURATION + " s");
			shake.m_shakesLeft.Add(SHAKE_DURATION);
		}

		private void Awake()
		{
			s_instance = this;
		}

		private void Update()
		{
			if (m_shakesLeft.Count == 0)
			{
				return;
			}
			float delta = Time.deltaTime;
			RemoveOffsets();

			float longest = 0f;
			for (int i = m_shakesLeft.Count - 1; i >= 0; i--)
			{
				m_shakesLeft[i] -= delta;
				if (m_shakesLeft[i] <= 0f)
				{
					m_shakesLeft.RemoveAt(i);
				}
				else
				{
					longest = Mathf.Max(longest, m_shakesLeft[i]);
				}
			}

			if (m_shakesLeft.Count == 0)
			{
				m_shakeTime = 0f;
				if (allCameraShakesCompleted != null)
				{
					allCameraShakesCompleted();
				}
				return;
			}

			// A fixed wobble that dies down with the time left; the game's Random is left alone.
			m_shakeTime += delta;
			float strength = SHAKE_AMPLITUDE * longest / SHAKE_DURATION;
			Vector3 offset = new Vector3(Mathf.Sin(m_shakeTime * 53f), Mathf.Cos(m_shakeTime * 41f), 0f) * strength;
			ApplyOffset(offset);
		}

		private void ApplyOffset(Vector3 offset)
		{
			if (cameras.Count > 0)
			{
				foreach (Camera cam in cameras)
				{
					if (cam != null)
					{
						Offset(cam.transform, offset);
					}
				}
			}
			else if (Camera.main != null)
			{
				Offset(Camera.main.transform, offset);
			}
		}

		private void Offset(Transform t, Vector3 offset)
		{
			Vector3 worldOffset = t.rotation * offset;
			t.position += worldOffset;
			m_shaken.Add(t);
			m_offsets.Add(worldOffset);
		}

		// Takes back what the last frame added, leaving whatever else moved the cameras.
		private void RemoveOffsets()
		{
			for (int i = 0; i < m_shaken.Count; i++)
			{
				if (m_shaken[i] != null)
				{
					m_shaken[i].position -= m_offsets[i];
				}
			}
			m_shaken.Clear();
			m_offsets.Clear();
		}
	}
}
