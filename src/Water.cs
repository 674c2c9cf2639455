/*
 * Keeps the river plane level with the camera along z and scrolls its texture offsets by the same
 * distance, so the water looks continuous while the plane itself jumps forward. Init picks the
 * wiggle or plain material from the quality setting, registers pooled splash effects, and records
 * the plane's z offset from the camera follow's transition_z; Update then calls TuneRiver every
 * frame. Presses and drags that hit no UI widget become throttled splashes before the level
 * starts, and each one also calls ScareFishesFrom.
 */
using UnityEngine;

public class Water : MonoSingleton<Water>
{
	internal const float WATER_CAMERA_Z_OFFSET = -10;
	/// <summary>
	/// The plane may trail its target z by up to this many units before it is moved.
	/// </summary>
	internal const float WATER_UPDATE_LENGTH = 2;
		
	[SerializeField]
	private ParticleSystem splashEffect;

	[SerializeField]
	private ParticleSystem bigSplashEffect;
	
	[SerializeField]
	private ParticleSystem fountainSplashEffect;
		
	public GameObject  riverPlane;
		
	public Material riverMaterialWiggle;
	public Material riverMaterialNoWiggle;
	
	[SerializeField]
	private int preloadEffects = 8;
	
	[SerializeField]
	private float manualSplashSpawnDelay = 1;

	private PoolCollection m_effectsCollection;
	
	private float m_nextManualSpawnAllowTime;
	
	private float m_riverOffsDataCamZOffsInitial;
	/// <summary>
	/// A mutable struct held in a field: its methods must be called on this field directly, because
	/// changes made to a local copy would be lost.
	/// </summary>
	private WaterOffsetData m_riverOffsData;
	
	private Camera m_camera;

	private struct WaterOffsetData
	{
		private const string MAIN_TEXTURE_NAME = "_MainTex";
		public const string WIGGLE_TEXTURE_NAME = "_WiggleTex";
		public const string UNDER_TEXTURE_NAME = "_UnderTex";
		
		public bool UseWiggleTex;
		public bool UseUnderTex;
		
		public float CamZOffs;
		
		public Material PlaneMaterial;
		public Transform PlaneTransform;
		
		private float WorldToTexCoeffMain;
		private float WorldToTexCoeffWiggle;
		private float WorldToTexCoeffUnder;
		
		/// <summary>
		/// Adds the world distance times coeff to the texture's current y offset. A result above 1
		/// loses its integer part, so 0.9 + 0.4 = 1.3 becomes 0.3, while values up to 1 pass
		/// through unchanged.
		/// </summary>
		private Vector2 CalcAppliedOffset(string texName, float offset, float coeff)
		{
			var init = PlaneMaterial.GetTextureOffset(texName).y;
			var val = init + (offset * coeff);
			
			if (val > 1.0f) val -= Mathf.Floor(val);
			return new Vector2(0, val);
		}
		
		internal void ApplyWaterOffset(float camPosZ)
		{
			var pos = PlaneTransform.position;
			
			// A negative camera z leaves the plane and the offsets untouched.
			if (camPosZ < 0) return;
			
			camPosZ += WATER_CAMERA_Z_OFFSET;
			var nz = camPosZ + CamZOffs;
			
			var diff = nz - pos.z;
			// When the plane trails its target by less than WATER_UPDATE_LENGTH nothing changes;
			// otherwise the plane snaps to the target and the textures shift by the same distance.
			// Example: a camera at 50 with CamZOffs 5 gives a target of 45. A plane at 44 (diff 1)
			// stays put, while a plane at 42 (diff 3) moves to 45 and each offset grows by 3 times
			// its coefficient.
			if ((diff > 0) && (diff < WATER_UPDATE_LENGTH)) return;
			
			PlaneMaterial.mainTextureOffset = CalcAppliedOffset(MAIN_TEXTURE_NAME, diff, WorldToTexCoeffMain);
			            
			if (UseWiggleTex) PlaneMaterial.SetTextureOffset(WIGGLE_TEXTURE_NAME, 
			                                                 CalcAppliedOffset(WIGGLE_TEXTURE_NAME, diff, WorldToTexCoeffWiggle));
			if (UseUnderTex) PlaneMaterial.SetTextureOffset(UNDER_TEXTURE_NAME, 
			                                                CalcAppliedOffset(UNDER_TEXTURE_NAME, diff, WorldToTexCoeffUnder));
			
			PlaneTransform.position = new Vector3(pos.x, pos.y, nz);
		}
		
		private static float CalcWorldToTexTranslateCoefficient(Renderer renderer, string textureName)
		{
			var lengthSpan = renderer.bounds.size.z;
			
			var texLengthSpan = renderer.material.GetTextureScale(textureName).y;
			
			// Texture repeats per world unit along z: a tiling of 10 over a 100-unit plane gives
			// 0.1.
			var result = texLengthSpan / lengthSpan;
			return result;
		}
		
		/// <summary>
		/// Until this runs the coefficients are zero, so ApplyWaterOffset moves the plane without
		/// shifting the textures.
		/// </summary>
		public void UpdateCoefficients(Renderer renderer)
		{
			WorldToTexCoeffMain = CalcWorldToTexTranslateCoefficient(renderer, MAIN_TEXTURE_NAME);
			
			if (UseWiggleTex) 
			{
				WorldToTexCoeffWiggle = CalcWorldToTexTranslateCoefficient(renderer, WIGGLE_TEXTURE_NAME);
			}
			
			if (UseUnderTex)
			{
				WorldToTexCoeffUnder = CalcWorldToTexTranslateCoefficient(renderer, UNDER_TEXTURE_NAME);
			}
		}
		
		public void SetTexScale(Vector2 scale)
		{
			PlaneMaterial.mainTextureScale = scale;
			if (UseWiggleTex)
			{
				PlaneMaterial.SetTextureScale(WIGGLE_TEXTURE_NAME, scale);
			}
			if (UseUnderTex)
			{
				PlaneMaterial.SetTextureScale(UNDER_TEXTURE_NAME, scale);
			}
		}
	}
	
	public override void Init()
	{
		base.Init();
		m_effectsCollection = PoolManager.poolCollections["Effects"];
		
		m_effectsCollection.AddPool(splashEffect.gameObject, preloadEffects);
		m_effectsCollection.AddPool(bigSplashEffect.gameObject, preloadEffects);
		m_effectsCollection.AddPool(fountainSplashEffect.gameObject, 2);
		
		var material = MonoSingleton<GameQualitySettings>.Instance.EnableWaterWiggle
						? riverMaterialWiggle : riverMaterialNoWiggle;
		
		riverPlane.renderer.sharedMaterial = material;
		
		m_riverOffsData.PlaneTransform = riverPlane.transform;
		// renderer.material gives this renderer its own material instance, so the offset and scale
		// changes below do not alter the shared asset.
		m_riverOffsData.PlaneMaterial = riverPlane.renderer.material;
		m_riverOffsData.PlaneMaterial.renderQueue = 2800;

		m_riverOffsData.UseWiggleTex = m_riverOffsData.PlaneMaterial.HasProperty(WaterOffsetData.WIGGLE_TEXTURE_NAME);
		m_riverOffsData.UseUnderTex = m_riverOffsData.PlaneMaterial.HasProperty(WaterOffsetData.UNDER_TEXTURE_NAME);
		
		m_camera = Camera.main;
		var baseCamZ = m_camera.GetComponent<CameraFollow>().transition_z;
		// The plane's z distance from the camera's transition_z becomes the fixed offset that
		// OnReset restores.
		m_riverOffsDataCamZOffsInitial = m_riverOffsData.PlaneTransform.position.z - baseCamZ;
		
		// NGUI sends presses and drags that hit no widget to this object, which is how OnPress and
		// OnDrag are reached.
		UICamera.fallThrough = this.gameObject;
		
		OnReset();
	}
		
	private void OnReset()
	{
		m_riverOffsData.CamZOffs = m_riverOffsDataCamZOffsInitial;
		TuneRiver(m_camera.transform.position.z);
	}
		
	public void OnPress(bool isDown) 
	{
		if (isDown) 
		{
			CheckSplashOnTouch();
		}
	}
	
	public void OnDrag(Vector2 delta) 
	{
		CheckSplashOnTouch();
	}
	
	public void Splash(Vector3 pos)
	{
		// Each splash sits at the water surface height, keeping only the x and z of the given
		// position.
		pos.y = m_riverOffsData.PlaneTransform.position.y;
		
		m_effectsCollection.Spawn(splashEffect.gameObject, pos, splashEffect.gameObject.transform.rotation);
	}

	public void BigSplash(Vector3 pos)
	{
		pos.y = m_riverOffsData.PlaneTransform.position.y;
		
		m_effectsCollection.Spawn(bigSplashEffect.gameObject, pos, bigSplashEffect.gameObject.transform.rotation);
	}
	
	public void FountainSplash(Vector3 pos)
	{
		pos.y = m_riverOffsData.PlaneTransform.position.y;
		
		m_effectsCollection.Spawn(fountainSplashEffect.gameObject, pos, fountainSplashEffect.gameObject.transform.rotation);
	}
	
	private void CheckSplashOnTouch()
	{
		if (!MonoSingleton<Frog>.Instance.isLevelStarted)
		{
			// Throttles touch splashes: after one at time t, none comes before t +
			// manualSplashSpawnDelay, and only raycast hits restart the timer.
			if (Time.time > m_nextManualSpawnAllowTime)
			{
				RaycastHit hit;
				Ray ray = m_camera.ScreenPointToRay (Input.mousePosition);
		
				if (Physics.Raycast( ray, out hit)) 
				{
					m_nextManualSpawnAllowTime = Time.time + manualSplashSpawnDelay;
					
					var pos = hit.point;

					Splash(pos);
					
					MonoSingleton<FishSpawner>.Instance.ScareFishesFrom(ray, pos);
				}
			}
		}
	}
	
	public void OnShoreEnabled()
	{
		m_riverOffsData.PlaneTransform.localScale = new Vector3(8.7f, 1.0f, 100.0f);
		m_riverOffsData.SetTexScale(new Vector2(1.0f, 10.0f));
		// Must follow the scale changes, because the coefficients are read from the renderer's new
		// bounds and texture scale.
		m_riverOffsData.UpdateCoefficients(riverPlane.renderer);
	}

	// Calculate shader material offset depending on the camera position
	private void TuneRiver(float cameraPos_z)
	{
		m_riverOffsData.ApplyWaterOffset(cameraPos_z);
	}

	protected void Update()
	{
		TuneRiver(m_camera.transform.position.z);
	}
}
