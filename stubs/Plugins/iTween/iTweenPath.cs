// Stands in for iTweenPath: a named path of world points placed in the scene, looked up by name.
using System.Collections.Generic;
using UnityEngine;

public class iTweenPath : MonoBehaviour
{
	private static readonly Dictionary<string, iTweenPath> s_paths = new Dictionary<string, iTweenPath>();

	public string pathName = "";
	public List<Vector3> nodes = new List<Vector3>();

	private void OnEnable()
	{
		if (!string.IsNullOrEmpty(pathName))
		{
			s_paths[pathName.ToLower()] = this;
		}
	}

	// The nodes of the path registered under that name (any case), or null.
	public static Vector3[] GetPath(string requestedName)
	{
		iTweenPath path;
		if (requestedName != null && s_paths.TryGetValue(requestedName.ToLower(), out path) && path != null)
		{
			return path.nodes.ToArray();
		}
		Debug.LogWarning("iTweenPath: no path named \"" + requestedName + "\"");
		return null;
	}
}
