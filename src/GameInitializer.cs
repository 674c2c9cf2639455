/*
 * Warms up all shaders once when the object wakes, then removes this component.
 */
using UnityEngine;

public class GameInitializer : MonoBehaviour 
{
	private void Awake()
	{
        Shader.WarmupAllShaders();

        Object.Destroy(this);
	}
}
