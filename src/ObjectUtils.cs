using System;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// A set of static helper methods for fixing issues we had with game object activation/deactivation (like animation is
/// being played if object is activated while disabling animation is in progress)
/// </summary>
public static class ObjectUtils
{
	/// <summary>
	/// Initializes animation for this object to get proper behaviour after calling SetAnimatedObjectActive(false).
	/// Also will be useful for fading objects that don't want to reset their states after fade-in animation.
	/// </summary>
	/// <param name="obj">The object to setup.</param>
	public static void InitAnimatedObject(GameObject obj)
	{
		// Includes inactive children so objects activated later are prepared too.
		Animation[] animations = obj.GetComponentsInChildren<Animation>(true);

		foreach (Animation animation in animations)
		{
			// Play, Sample, Rewind, Stop applies the first-frame state once and leaves nothing
			// playing, so later deactivation starts from a known pose.
			animation.Play();
			animation.Sample();
			animation.Rewind();
			animation.Stop();
		}
	}

	/// <summary>
	/// Activates/deactivates GameObject w/animation trick! Unity 3.5 has a bug that activation of game object causes 
	/// unwanted (previous) animation and some components can be in invalid state after activation (for example, 
	/// a disabled renderer that wasn't enabled in our enable animation). This method fixes a behavior of activation/
	/// deactivation of an animated object.
	/// </summary>
	/// <param name="obj">The object to simulate its activation/deactivation with animation.</param>
	/// <param name="active">Should we become activated?</param>
	public static void SetAnimatedObjectActive(GameObject obj, bool active)
	{
		SetTransformActiveRecursivelyInternal(obj.transform, active);
	}

	private static void SetTransformActiveRecursivelyInternal(Transform trans, bool active)
	{
		SetTransformActiveInternal(trans, active);

		// Parents are handled before children; the GameObject active flag itself is never changed,
		// only components.
		foreach (Transform child in trans)
		{
			SetTransformActiveRecursivelyInternal(child, active);
		}
	}

	private static void SetTransformActiveInternal(Transform trans, bool active)
	{
		Component[] components = trans.GetComponents<Component>();
		foreach (var component in components)
		{
			Type type = component.GetType();
			if (type == typeof(Animation))
			{
				// We only control playback of animations here (stop them or rewind before playing).
				// All other object state is controlled outside (in Enable/Disable callbacks)
				Animation animation = (Animation) component;
				if (active)
				{
					// Only clips set to play automatically restart; others stay stopped until
					// started elsewhere.
					if (animation.playAutomatically)
					{
						animation.Play();
					}
				}
				else
				{
					// Stop then Rewind leaves the clip at its start for the next activation.
					animation.Stop();
					animation.Rewind();
				}
			}
			else
			{	
				SetComponentEnabled(component, active);
			}
		}
	}

	/// <summary>
	/// Only behaviours, colliders and renderers are toggled; Transform and other components stay as
	/// they are.
	/// </summary>
	private static void SetComponentEnabled(Component component, bool enabled)
	{
		if (component is MonoBehaviour)
		{
			((MonoBehaviour)component).enabled = enabled;
		} 
		else if (component is Collider)
		{
			((Collider)component).enabled = enabled;
		}
		else if (component is Renderer)
		{
			((Renderer)component).enabled = enabled;
		}
	}
}
