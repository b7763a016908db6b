using UnityEngine;

public static class RandomExtension
{
	/// <summary>
	/// Roulette wheel: picks an index with a chance proportional to its weight; the weights need
	/// not sum to 1.
	/// </summary>
	public static int FitnessProportionateSelection(float[] weights)
	{
		float sum = 0;
		foreach(float weight in weights)
		{
			sum += weight;
		}

		float pick = Random.Range(0f, sum);
		for(int i = 0; i < weights.Length; i++)
		{
			if(pick < weights[i])
			{
				return i;
			}
			pick -= weights[i];
		}

		// Only reached when the draw lands exactly on the sum.
		return weights.Length - 1;
	}
}
