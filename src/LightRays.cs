/*
 * Fades the child rays of one light-ray effect by their z distance from the main camera, and
 * scatters them across x each time the effect is spawned. Awake caches the children and their
 * materials. OnSpawn randomises widths and positions and runs Update once. Update sets each
 * material's alpha, and OnDespawn restores alpha 1. SetMaxAlpha caps the alpha of every instance
 * at once.
 */
using UnityEngine;

public class LightRays : MonoBehaviour
{
    const float DISTANCE_FADEOUT_FROM = 4f;
	const float DISTANCE_FADEOUT_TO = 2f;
    const string SHADER_PARAMETER_ALPHA = "_Alpha";

	public float RayScaleXMin = 0.05f;
	public float RayScaleXMax = 0.15f;
	
	public float RaysRangeX = 3.5f;

	Transform[] m_rayTransforms;

	Material[] m_rayMaterials;

    Transform m_mainCameraTransform;

    static float s_maxAlpha = 1.0f;

	void Awake()
	{
		m_rayTransforms = new Transform[transform.GetChildCount()];
		m_rayMaterials = new Material[m_rayTransforms.Length];
		
		int i = 0;
		foreach (Transform child in transform)
		{
			m_rayTransforms[i] = child;
			// Reading .material gives each renderer its own material instance, so alpha changes
			// affect only that ray.
			m_rayMaterials[i] = child.GetComponent<MeshRenderer>().material;
			
			i++;
		}
	}

    void Start()
    {
        m_mainCameraTransform = Camera.main.transform;
    }
		
	void OnSpawn()
	{
		int count = m_rayTransforms.Length;
		// Splits the width 2 * RaysRangeX into one slot per ray. With 5 rays and a range of 3.5,
		// the step is 1.4, and ray i lands at random inside its own 1.4-wide slot starting from
		// -3.5.
		float step = RaysRangeX * 2f / count;
		
		float curX = -RaysRangeX;
		
		for (int i = 0; i < count; ++i)
		{
			Transform rayT = m_rayTransforms[i];
			float scale = Random.Range(RayScaleXMin, RayScaleXMax);
			rayT.localScale = new Vector3(scale, rayT.localScale.y, rayT.localScale.z);

			float x = curX + Random.Range(0f, step);
			rayT.localPosition = new Vector3(x, rayT.localPosition.y, rayT.localPosition.z);
			
			curX += step;
		}

        // Fetched here when Start has not yet set it, since the Update call below reads the
        // camera.
        if (m_mainCameraTransform == null)
            m_mainCameraTransform = Camera.main.transform;
        
        Update();
	}
	
	void OnDespawn()
	{
		for (int i = 0; i < m_rayMaterials.Length; ++i)
		{
			Material material = m_rayMaterials[i];
			material.SetFloat(SHADER_PARAMETER_ALPHA, 1f);
		}
	}

	void Update()
	{
        float cameraZ = m_mainCameraTransform.position.z;

		for (int i = 0; i < m_rayMaterials.Length; ++i)
		{
            float dist = Mathf.Abs(cameraZ - m_rayTransforms[i].position.z);
            // Alpha is 0 within 2 units of the camera and 1 beyond 4. A distance of 3 gives (3 -
            // 2) / (4 - 2) = 0.5, and then the static cap applies.
            float alpha = (dist - DISTANCE_FADEOUT_TO) / (DISTANCE_FADEOUT_FROM - DISTANCE_FADEOUT_TO);
            alpha = Mathf.Clamp01(alpha);

            float alphaClamped = Mathf.Clamp(alpha, 0.0f, s_maxAlpha);
            Material material = m_rayMaterials[i];
            material.SetFloat(SHADER_PARAMETER_ALPHA, alphaClamped);
        }
	}

    public static void SetMaxAlpha(float alpha)
    {
        s_maxAlpha = Mathf.Clamp01(alpha);
    }
}
