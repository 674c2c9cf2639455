/*
 * Pulses the alpha of one ray's material color between 0 and 1 each frame, starting from a random
 * alpha and direction. After a stop request it keeps running until the next fade reaches 0, then
 * deactivates its game object.
 */
using System;
using UnityEngine;

public class SpeedRay : MonoBehaviour
{
	private const string SHADER_COLOR_NAME = "_Color";
	private const float SHADER_ALPHA_ANIMATION_SPEED = 5f;
	
	//direct access for speed ray and shader color
	private Material m_mat;
	private Color m_matColor;
	private float m_alphaCurrent;
	private bool m_stop;
	private bool m_currentDirection = true;
	
	
	
	private void Awake()
	{
		MeshRenderer meshRenderer = base.GetComponentInChildren<MeshRenderer>();
		if (meshRenderer == null)
		{
			throw new ArgumentNullException("renderer");
		}
		// Reading renderer.material gives this renderer its own material instance, so alpha
		// changes on one ray do not affect the others.
		this.m_mat = meshRenderer.material;
		this.m_matColor = this.m_mat.GetColor(SHADER_COLOR_NAME);
	}

	private void Update()
	{
		//need this, for animation
		this.m_alphaCurrent += (this.m_currentDirection ? 1 : -1) * SHADER_ALPHA_ANIMATION_SPEED * Time.deltaTime;
		if ((this.m_currentDirection && this.m_alphaCurrent >= 1f) || (!this.m_currentDirection && this.m_alphaCurrent <= 0f))
		{
			this.SetAlpha(this.m_currentDirection ? 1 : 0);
			if (this.m_stop && !this.m_currentDirection)
			{
				base.gameObject.SetActiveRecursively(false);
				return;
			}
			this.m_currentDirection = !this.m_currentDirection;
		}
		else
		{
			this.SetAlpha(this.m_alphaCurrent);
		}
	}
	
	//2 funcs for speed ray animation

	public void ActivateAndStart()
	{
		this.m_stop = false;
		this.m_alphaCurrent = UnityEngine.Random.value;
		if (UnityEngine.Random.value <= 0.5f)
		{
			this.m_currentDirection = true;
		}
		else
		{
			this.m_currentDirection = false;
		}
		this.SetAlpha(this.m_alphaCurrent);
		base.gameObject.SetActiveRecursively(true);
	}
	
	public void StopAndDeactivate()
	{
		this.m_stop = true;
	}
	
	private void SetAlpha(float alpha)
	{
		this.m_matColor.a = alpha;
		this.m_mat.SetColor(SHADER_COLOR_NAME, this.m_matColor);
	}
}
