using Sirenix.OdinInspector;
using UnityEngine;

/// <summary>
/// Adjusts a saved difficulty value after each game from whether the score reached the target.
/// </summary>
[DisallowMultipleComponent]
[RequireComponent(typeof(SaveGameController))]
public class FairnessController : MonoBehaviour 
{
	#region [Singleton]
	public static FairnessController Instance;
	#endregion

	#region [Serialize Fields]
	[SerializeField]
	private int _targetScore;

	[Space]
	[ReadOnly]
	[SerializeField]
	private int _consecutiveGamesCounter;

	[ReadOnly]
	[SerializeField]
	private float _base;
	#endregion

	#region [Member Variables]
	/// <summary>
	/// 1 when the last game missed the target, -1 when it met it.
	/// </summary>
	private int _recentPerformanceDirection; // 1 => user failed target score, -1 => user passed target score

	[Range(0.1f, 0.6f)]
	[SerializeField]
	private float _maximumFairnessModifier = 0.2f;

	[Range(5, 15)]
	[SerializeField]
	private int _maximumConsecutiveGames = 7;

	[ReadOnly]
	[SerializeField]
	private float _delta = 0.001f;
	#endregion
	
	#region [Awake / Start / Update]

	// Use this for early initalization.
	private void Awake()
	{
		// Set Singleton.
		if(Instance == null)
		{ 
			Instance = this;
			DontDestroyOnLoad(this);
		}
		else
		{
			Destroy(gameObject);
			return;
		}

		// Calculate Base.
		_base = CalculateBase(_maximumConsecutiveGames, _maximumFairnessModifier);
	}
	#endregion

	public void AdjustFairness()
	{
		// A zero or negative target turns the adjustment off.
		if(_targetScore <= 0)
		{
			return;
		}

		// User has not met target score.
		if(SaveGameController.Instance.SaveGameData.Score < _targetScore)
		{
			// A miss after a run of passes restarts the streak at 0 instead of counting down from
			// negative.
			if(_consecutiveGamesCounter < 0)
			{
				_consecutiveGamesCounter = 0;
			}
			else
			{
				_consecutiveGamesCounter++;
			}

			_recentPerformanceDirection = 1;
		}
		else // User has met target score.
		{
			if(_consecutiveGamesCounter > 0)
			{
				_consecutiveGamesCounter = 0;
			}
			else
			{
				_consecutiveGamesCounter--;
			}

			_recentPerformanceDirection = -1;
		}

		// Scale a based on consecutive games.
		float a = SaveGameController.Instance.SaveGameData.AlphaModifier;
		// Step grows with streak length; with delta 0.001, base 2 and a streak of 3 the step is
		// 0.001 * 8 = 0.008.
		a += _recentPerformanceDirection * _delta * Mathf.Pow(_base, Mathf.Abs(_consecutiveGamesCounter));

		// Clamp a between 0 and fairnessModifier.
		if(a < 0)
		{
			a = 0;
		}
		else if(a > _maximumFairnessModifier)
		{
			a = _maximumFairnessModifier;
		}

		// Set AlphaModifier
		SaveGameController.Instance.SaveGameData.AlphaModifier = a;
		SaveGameController.Instance.SaveGame();
	}

	/// <summary>
	/// Finds, in steps of 0.1, the smallest base whose powers 0..max summed and scaled by the delta
	/// reach the maximum modifier, so one full streak can span the whole range.
	/// </summary>
	private float CalculateBase(int maximumConsecutiveGames, float maximumFairnessModifier)
	{
		if(maximumConsecutiveGames <= 0)
		{
			return 0;
		}

		float initialBase = 0;
		float totalDelta = 0;

		while(_delta * totalDelta < maximumFairnessModifier)
		{
			initialBase += 0.1f;
			totalDelta = 0;

			for(int i = maximumConsecutiveGames; i >= 0; i--)
			{
				totalDelta += Mathf.Pow(initialBase, i);
			}
		}

		return initialBase;
	}
}
