// A plain stand-in for the engine's AnimationCurve and Keyframe (cubic Hermite between keys).
using System;

namespace UnityEngine
{
	[Serializable]
	public struct Keyframe
	{
		public float time { get; set; }
		public float value { get; set; }
		public float inTangent { get; set; }
		public float outTangent { get; set; }

		public Keyframe(float time, float value)
			: this(time, value, 0f, 0f)
		{
		}

		public Keyframe(float time, float value, float inTangent, float outTangent)
		{
			this.time = time;
			this.value = value;
			this.inTangent = inTangent;
			this.outTangent = outTangent;
		}
	}

	[Serializable]
	public class AnimationCurve
	{
		private Keyframe[] m_keys;

		public AnimationCurve(params Keyframe[] keys)
		{
			this.keys = keys;
		}

		public AnimationCurve()
			: this(new Keyframe[0])
		{
		}

		/// <summary>A copy of the keys, in time order.</summary>
		public Keyframe[] keys
		{
			get { return (Keyframe[])m_keys.Clone(); }
			set
			{
				Keyframe[] sorted = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
				// A stable sort, so keys that share a time keep their order.
				int[] order = new int[sorted.Length];
				for (int i = 0; i < order.Length; i++)
				{
					order[i] = i;
				}
				float[] times = new float[sorted.Length];
				for (int i = 0; i < times.Length; i++)
				{
					times[i] = sorted[i].time;
				}
				Array.Sort(order, (p, q) => times[p] != times[q] ? times[p].CompareTo(times[q]) : p.CompareTo(q));
				m_keys = new Keyframe[sorted.Length];
				for (int i = 0; i < order.Length; i++)
				{
					m_keys[i] = sorted[order[i]];
				}
			}
		}

		public int length
		{
			get { return m_keys.Length; }
		}

		public Keyframe this[int index]
		{
			get { return m_keys[index]; }
		}

		/// <summary>
		/// The curve's value at time: the first key's value before it, the last key's value from the
		/// last key on, and between two keys the cubic Hermite through their values with the left key's
		/// outTangent and the right key's inTangent (slopes in value per unit of time).
		/// </summary>
		public float Evaluate(float time)
		{
			int count = m_keys.Length;
			if (count == 0)
			{
				return 0f;
			}
			if (time < m_keys[0].time)
			{
				return m_keys[0].value;
			}
			if (time >= m_keys[count - 1].time)
			{
				return m_keys[count - 1].value;
			}
			int i = 0;
			while (i < count - 2 && time >= m_keys[i + 1].time)
			{
				i++;
			}
			Keyframe k0 = m_keys[i];
			Keyframe k1 = m_keys[i + 1];
			float dt = k1.time - k0.time;
			if (dt <= 0f)
			{
				return k1.value;
			}
			float m0 = k0.outTangent;
			float m1 = k1.inTangent;
			if (float.IsInfinity(m0) || float.IsInfinity(m1))
			{
				// An infinite tangent makes a step: hold the left value until the next key.
				return k0.value;
			}
			float s = (time - k0.time) / dt;
			float s2 = s * s;
			float s3 = s2 * s;
			float h00 = 2f * s3 - 3f * s2 + 1f;
			float h10 = s3 - 2f * s2 + s;
			float h01 = -2f * s3 + 3f * s2;
			float h11 = s3 - s2;
			return h00 * k0.value + h10 * dt * m0 + h01 * k1.value + h11 * dt * m1;
		}
	}
}
