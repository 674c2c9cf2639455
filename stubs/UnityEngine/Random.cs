// A plain stand-in for the engine's Random: one System.Random, reseeded through Random.seed.
using System;

namespace UnityEngine
{
	public static class Random
	{
		private static int s_seed = Environment.TickCount;
		private static System.Random s_random = new System.Random(s_seed);

		/// <summary>Setting the seed restarts the sequence, so the same seed gives the same numbers.</summary>
		public static int seed
		{
			get { return s_seed; }
			set
			{
				s_seed = value;
				s_random = new System.Random(value);
			}
		}

		/// <summary>A number in 0..1, both ends included.</summary>
		public static float value
		{
			get { return (float)(s_random.Next(0, 0x1000001) / (double)0x1000000); }
		}

		/// <summary>A number in min..max, both ends included.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		/// <summary>A whole number from min up to max - 1; min when max is not above min.</summary>
		public static int Range(int min, int max)
		{
			if (max <= min)
			{
				return min;
			}
			return s_random.Next(min, max);
		}
	}
}
