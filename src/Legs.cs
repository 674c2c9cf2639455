/*
 * Drives the frog's landing through a trigger collider. While the frog is swimming and the
 * collider catches a Platform, it stops the frog's y and z velocity. It then eases the frog up to
 * a target height and back to a target z before handing the platform to Frog.AdjustAndJump. A
 * touch that begins while the frog is not swimming is remembered and replayed from OnTriggerStay
 * once it is. Awake caches the collider and Start fetches the Frog singleton, so both must run
 * before any trigger.
 */
using UnityEngine;

public class Legs : MonoBehaviour {
	private Frog frog;
	private Platform platform;
	
	private bool wasInterpolation_y = false;
	private bool wasInterpolation_z = false;
	
	private float current_y;
	private float target_y;
	
	private float current_z;
	private float target_z;
	
	private Transform frogTransform;
	
	private bool enterNotFired = false;

	private Collider m_collider;

	public bool isInterpolationMode {get; private set;}
	
	protected void Awake() {
		m_collider = collider;
	}

	public void OnReset() {
		platform = null;
		current_y = 0;
		target_y = 0;
		current_z = 0;
		target_z = 0;
		enterNotFired = false;
		
		Disable();
	}
	
	void Start() {
		Disable();
		frog = MonoSingleton<Frog>.Instance;
		frogTransform = frog.transform;
	}
	
	public void Enable() {
		m_collider.enabled = true;		
	}
	
	public void Disable() {
		m_collider.enabled = false;
		isInterpolationMode = false;
		
		wasInterpolation_y = false;
		wasInterpolation_z = false;
	}
	
	void Update() { 
		
		// IF IN INTERPOLATION MODE
		if(isInterpolationMode) {
				
			// INTERPOLATION Y
			if(!wasInterpolation_y) {
				// Height rises at 3 units per second and z falls at 4 units per second, each
				// snapping to its target once reached; e.g. z going from 10 to 9.5 takes about
				// 0.125 s.
				if(current_y < target_y) current_y += 3f * Time.deltaTime; else { wasInterpolation_y = true; current_y = target_y; }	
			}
			
			// INTERPOLATION Z
			if(!wasInterpolation_z) {							
				if(current_z > target_z) current_z -= 4f * Time.deltaTime; else { wasInterpolation_z = true; current_z = target_z; }
			}
			
			// SET POSITION
			frogTransform.position = new Vector3(frogTransform.position.x, current_y, current_z);
			
			// IF INTERPOLATION FINISHED -> SET MODE TO LANDED
			if(wasInterpolation_y && wasInterpolation_z) {
				// Disable clears both finished flags and the mode before the jump, so the next
				// landing starts a fresh interpolation.
				Disable();
				frog.AdjustAndJump(platform);
			}
		}
	}
		
	void OnTriggerStay(Collider other) {
		if(enterNotFired && frog.mode == Frog.Mode.Swimming) {
			OnTriggerEnter(other);
			enterNotFired = false;
		}
	}
	
	void OnTriggerEnter(Collider other) {
		if(frog.mode != Frog.Mode.Swimming) {
			enterNotFired = true;			
			return;
		}
		
		if(other.tag != "Platform")
			return;
		
		// ENABLE JUMP ON NEXT PLATFORM
		m_collider.enabled = false;
		
		// remember platform
		platform = other.GetComponent<Platform>();
		
		// IF LAST = NEXT -> RETURN
		if(platform == frog.lastPlatform)
			return;

		
		// SET MOVEMENT TO 0 IMMEDIATELY
		frog.SetVelocity(frog.rigidbody.velocity.x, 0, 0);

		// SET CURRENT
		current_y = frogTransform.position.y;
		current_z = frogTransform.position.z;
		
		// SET SITTING ANIMATION
		AnimateSitting(platform.animateSittingSpeed);
		
		// SET TARGET Y PONT
		target_y = platform.frogReturnToY;
		// Grasshopper mode lands 0.48 higher and skips the sitting animation; a Lily carrying a
		// Duck powerup overrides the target height to 0.5 after this.
		if(frog.grasshopperMode) {
			target_y += 0.48f;
		}
		
		// SET TARGET Z OFFS
		target_z = other.transform.position.z + platform.frogReturnToZOffs;
		
		// SET INTERPOLATION
		isInterpolationMode = true;

		// if lily with powerup duck on it
		if(platform.type == Platform.Type.Lily && platform.powerup && platform.powerup.type == Powerup.Type.Duck)
			target_y = 0.5f;
	}
	
	private void AnimateSitting(float speed) {
		if(frog.grasshopperMode) {
			return;
		}
		frog.frogAnimation["sitting"].speed = speed;
		frog.frogAnimation.Play("sitting");
	}
}
