/*
 * Static curve helpers: a clamped smoothstep mapping between ranges and a running weighted
 * average.
 */
using UnityEngine;
using System;

public static class Interpolation
{
	private static float SmoothstepKernel(float x)
	{
		return x * x * (3.0f - 2.0f * x);
	}

	public static float Smoothstep(float x, float minX, float maxX, float minY, float maxY)
	{
		if (x <= minX)
		{
			return minY;
		}

		if (x >= maxX)
		{
			return maxY;
		}

		// For example, x=5 in [0,10] normalizes to 0.5, the kernel returns 0.5, and the result is
		// the midpoint of minY and maxY.
		float normalizedFactor = SmoothstepKernel((x - minX) / (maxX - minX));
		return minY + (maxY - minY) * normalizedFactor;
	}

	public static float WeightedAverage(float oldValue, float newValue, float n)
	{
		if (n < 1.0f)
		{
			throw new System.ArgumentException("N should be >= 1");
		}

		return (oldValue * (n - 1f) + newValue) / n;
	}
}
