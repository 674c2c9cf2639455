/*
 * Bends each riverbed mesh sideways once in Awake and lets other code query that bend at a world
 * z. Spawned modifiers register in a static list; GetHorizontalModifier caches the last match and
 * searches only when z leaves it.
 */
using UnityEngine;
using System.Collections.Generic;

// Repositions riverbed's vertices in a sinus pattern in horizontal plane.
public class RiverbedModifier : MonoBehaviour {
	private const float SIN_AMPLITUDE_MIN = 0;
	private const float SIN_AMPLITUDE_MAX = 0.9f;
	private const int SIN_COUNT_MIN = 1;
	private const int SIN_COUNT_MAX = 2;
	private float m_widthCoeff;
	private int m_countCoeff;
	
	private Transform m_transform;
	private float m_meshBoundsMinY;
	private float m_meshBoundsMaxY;
	private float m_meshSizeY;
	private static LinkedList<RiverbedModifier> m_modifiers = new LinkedList<RiverbedModifier>();
	
	void Awake () {
		// Amplitude is at most 0.9 units; integer Random.Range excludes its maximum, so the +1
		// makes the count 1 or 2.
		m_widthCoeff = Random.Range(SIN_AMPLITUDE_MIN, SIN_AMPLITUDE_MAX);
		m_countCoeff = Random.Range(SIN_COUNT_MIN, SIN_COUNT_MAX + 1);
		m_transform = transform;
		
		ModifyMesh();
	}
	
	private void ModifyMesh() {
		MeshFilter meshFilter = GetComponent<MeshFilter>();
		// MeshFilter.mesh gives this object its own mesh instance, so the bend does not alter the
		// shared asset.
		Mesh mesh = meshFilter.mesh;
		Bounds meshBounds = mesh.bounds;
		m_meshBoundsMinY = meshBounds.min.y;
		m_meshBoundsMaxY = meshBounds.max.y;
		m_meshSizeY = meshBounds.size.y;
		Vector3[] vertices = mesh.vertices;
		for (int i = 0; i < vertices.Length; i++) {
			Vector3 v = vertices[i];
			// Shift vertex along X axis
			vertices[i] = new Vector3(v.x + GetCoordModifier(v.x, v.y), v.y, v.z);
		}
		mesh.vertices = vertices;
	}
	
	private float GetCoordModifier(float value, float correlationValue) {
		// pos runs from 0 to 1 across the mesh's Y extent, and a whole number of half sine waves
		// leaves zero shift at both ends; with count 2, width 0.5 and pos 0.25 the shift is 0.5.
		float pos = (correlationValue - m_meshBoundsMinY) / (m_meshBoundsMaxY - m_meshBoundsMinY);
		return Mathf.Sin(Mathf.PI * pos * m_countCoeff) * m_widthCoeff;
	}
	
	void OnSpawn() {
		m_modifiers.AddLast(this);
	}
	
	void OnDespawn() {
		m_modifiers.Remove(this);
	}
	
	/// <summary>
	/// Destroying any one modifier empties the whole shared list.
	/// </summary>
	void OnDestroy() {
		m_modifiers.Clear();
	}
	
	private static RiverbedModifier m_lastModifier;
	public static float GetHorizontalModifier(float value, float z) {
		if (m_lastModifier == null || !CheckZInside(z, m_lastModifier)) {
			m_lastModifier = FindProperModifier(z);
		}
		
		// World Z relative to the pivot is the mesh-local Y, as in CheckZInside.
		float pos = z - m_lastModifier.transform.position.z;
		return m_lastModifier.GetCoordModifier(value, pos);
	}
	
	private static bool CheckZInside(float z, RiverbedModifier modifier) {
		float pos = z - modifier.m_transform.position.z;
		return pos >= modifier.m_meshBoundsMinY && pos <= modifier.m_meshBoundsMaxY;
	}
	
	private static RiverbedModifier FindProperModifier(float z) {
		foreach (RiverbedModifier modifier in m_modifiers) {
			if (CheckZInside(z, modifier)) {
				return modifier;
			}
		}
		
		// Callers may only ask about z inside a spawned riverbed.
		throw new System.ApplicationException("Cannot find spawned shore modifier with coord '" + z
			+ "'. Did you try to spawn something outside riverbeds?");
	}
}
