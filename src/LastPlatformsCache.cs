/*
 * Keeps the sixteen highest-z platforms added since the last Clear, each as a copy of its position
 * and type, and answers whether any non-Empty one lies inside an x/z rectangle. Entries stay
 * sorted by descending z, then ascending x, so trimming always drops from the low-z end.
 */
using System.Collections.Generic;
using UnityEngine;

public class LastPlatformsCache {
	public class PlatformInfo : System.IComparable {
		public Vector3 pos;
		public Platform.Type type;
		public PlatformInfo(Platform platform) {
			pos = platform.transform.position;
			type = platform.type;
		}

		public int CompareTo(object obj) {
			PlatformInfo info = obj as PlatformInfo;
			if (info == null) {
				return 1;
			}
			// Negating the z comparison puts larger z first; e.g. z=5 sorts before z=3, and two
			// entries at z=5 are ordered by x.
			int res = -pos.z.CompareTo(info.pos.z);
			return res == 0 ? pos.x.CompareTo(info.pos.x) : res;
		}
	}
	
	private const int MAX_PLATFORMS = 16;
	
	//max-heap by z
	private readonly SortedList<PlatformInfo, PlatformInfo> m_lastPlatforms = new SortedList<PlatformInfo, PlatformInfo>();
	
	public void Clear() {
		m_lastPlatforms.Clear();
	}
	
	public void AddPlatform(Platform platform) {
		var info = new PlatformInfo(platform);
		// SortedList.Add throws if an entry with the same z and x is already held.
		m_lastPlatforms.Add(info, info);
		while (m_lastPlatforms.Count > MAX_PLATFORMS) {
			m_lastPlatforms.RemoveAt(m_lastPlatforms.Count - 1);
		}
	}
	
	public bool hasNotEmptyPlatformInArea(float minZ, float maxZ, float minX, float maxX) {
		if (minX > maxX) {
			float tmp = minX;
			minX = maxX;
			maxX = tmp;
		}
		if (minZ > maxZ) {
			float tmp = minZ;
			minZ = maxZ;
			maxZ = tmp;
		}
		foreach (var platformInfo in m_lastPlatforms.Values) {
			if (platformInfo.type == Platform.Type.Empty) {
				continue;
			}
			if (platformInfo.pos.x >= minX && platformInfo.pos.x <= maxX && 
					platformInfo.pos.z >= minZ && platformInfo.pos.z <= maxZ) {
				return true;
			}
		}
		return false;
	}
}
