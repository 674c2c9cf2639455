/*
 * Runs a day-night cycle from level time. Each frame, a cycle position picks a sky color and a
 * brightness from two lookup textures, and SetTint passes them to global shader values, tints the
 * camera background and fog, and limits light ray alpha. Before OnLevelStart the cycle holds at
 * position 0.5, and after OnReset it returns there. Camera and fog colors are captured once in
 * Start, and every blend starts from them, so tints never build up.
 */
using System;
using UnityEngine;

// Tints object sharing shader ObjectTinters/CommonTinted
public class ShaderTinter : MonoSingleton<ShaderTinter> {
	[SerializeField] private Texture2D skyColorLookup;
	[SerializeField] private Texture2D objectBrightnessLookup;
	[SerializeField] private float darknessScale = .7f;
	[SerializeField] private float skyColorAmount = .5f;
	[SerializeField] private float dayNightLengthSeconds = 100; // full day-night cycle length, in seconds
	
	private Camera m_mainCamera;
	private Color m_mainCameraClearColor;
	private Color m_fogColor;
	private float m_levelStartTime;
	private bool m_levelStarted;
	
	public override void Init() {
		base.Init();
		if (skyColorLookup == null || objectBrightnessLookup == null) {
			throw new System.ApplicationException("Something is null in ShaderTinter");
		}
		OnReset();
	}
	
	void Start() {
		m_mainCamera = Camera.main;
		m_mainCameraClearColor = m_mainCamera.backgroundColor;
		m_fogColor = RenderSettings.fogColor;
	}

	void Update () {
		float levelElapsedTime = m_levelStarted ? Time.time - m_levelStartTime : 0;
		// dayNightCyclePos == 0 -> dawn
		// dayNightCyclePos == 0.5 -> dusk
		float dayNightCyclePos = levelElapsedTime / dayNightLengthSeconds + 0.5f;
		// Only the fraction is kept: with a 100 second cycle, 75 seconds in gives 1.25, which
		// wraps to 0.25.
		dayNightCyclePos -= (int)dayNightCyclePos;
		
		Color skyColor = skyColorLookup.GetPixelBilinear(dayNightCyclePos, 0);
		Color brightness = objectBrightnessLookup.GetPixelBilinear(dayNightCyclePos, 0);
		float darkness = 1f - brightness.grayscale;
		
		SetTint(skyColor, darkness);
	}
	
	protected void OnReset() {
		m_levelStarted = false;
	}
	
	public void OnLevelStart() {
		m_levelStarted = true;
		m_levelStartTime = Time.time;
	}
	
	// tint selected sky color, calculated via lerp
	void SetTint(Color skyColor, float darkness) {
		// Sky alpha grows as the sky darkens, so a gray level of 0.3 gives alpha 0.7.
		skyColor.a = 1f - skyColor.grayscale;
		darkness *= darknessScale;
		
		Shader.SetGlobalFloat("_GlobalObjectDarkness", darkness);
		Shader.SetGlobalColor("_GlobalSkyColor", skyColor);
		 
		Camera.main.backgroundColor = Blend(m_mainCameraClearColor, skyColor, skyColorAmount);
		RenderSettings.fogColor = Blend(m_fogColor, skyColor, skyColorAmount);

		// Light rays fade as darkness rises: darkness 0 allows alpha 1, 0.125 allows 0.5, and 0.25
		// or more hides them.
		float maxAlpha = Mathf.Clamp01((0.25f - darkness) / 0.25f);
		LightRays.SetMaxAlpha(maxAlpha);
	}
	
	// mixes two colors with one alpha, sets primary color alpha
	private static Color Blend(Color primary, Color blend, float alpha) {
		Color color = primary * (1f - alpha) + blend * alpha;
		color.a = primary.a;
		return color;
	}
}
