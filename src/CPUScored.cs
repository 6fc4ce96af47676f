using UnityEngine;

/// <summary>
/// Delegate raised when the computer scores, with its points
/// </summary>
/// <param name="points"></param>
public delegate void CPUScored(int points);

/// <summary>
/// Delegate that handles all score streaks
/// </summary>
/// <param name="streakOn"></param>
public delegate void ScoreStreak(bool streakOn);
