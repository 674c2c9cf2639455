using System;

/// <summary>
/// Creates probability distribution for the sets of values and frequencies
/// </summary>
public class ProbabilityDistribution<T>
{
	readonly T[] m_values;
	readonly float[] m_cumulativeProbabilities;

	/// <summary>
	/// Initializes a new instance of the <see cref="ProbabilityDistribution{T}"/> class.
	/// </summary>
	/// <param name='values'>
	/// Values. The same length with frequencies.
	/// </param>
	/// <param name='frequencies'>
	/// Frequencies. The same length with values.
	///</param>
	public ProbabilityDistribution(T[] values, float[] frequencies)
	{
		// The values array is kept by reference, not copied.
		m_values = values;
		
		if (values.Length != frequencies.Length)
		{
			throw new ApplicationException("frequencies and values arrays should have same length!");
		}
		
		// Sum of all frequencies.
		float totalsum = 0;
		for (int i = 0; i < frequencies.Length; ++i)
		{
			totalsum += frequencies[i];
		}

		// Pre-calculated partial sums.
		m_cumulativeProbabilities = new float[frequencies.Length];
		float cumulative = 0;
		// Calculate probability and add it to sum of probabilities.
		for (int i = 0; i < frequencies.Length; ++i) {
			// For frequencies {1, 3} the cumulative values are {0.25, 1.0}. A random 0.3 then
			// picks the second value.
			float currentProb = frequencies[i] / totalsum;
			cumulative += currentProb;
    		m_cumulativeProbabilities[i] = cumulative;
		}
	}

	/// <summary>
	/// Calculates the value
	/// </summary>
	/// <returns>
	/// The value.
	/// </returns>
	public T calculateValue()
	{
		// Random value between [0, 1]
		float randomvalue = UnityEngine.Random.value;

		// Go through each value and compare the randomvalue with summed probability.
		for (int i = 0; i < m_cumulativeProbabilities.Length; ++i) {
			// Each value is taken with probability proportional to its frequency. The final return
			// covers the case where rounding leaves the last cumulative sum slightly below the
			// drawn number.
			if (randomvalue <= m_cumulativeProbabilities[i]) {
				// Found correct index! Return it.
				return m_values[i];
			}
		}

		// No value found: return the last one in the list.
		return m_values[m_cumulativeProbabilities.Length - 1];
	}
}
