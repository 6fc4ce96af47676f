using UnityEngine;

/// <summary>
/// Delegete that handles the player n cpu emoji booster score increases
/// </summary>
/// <param name="points"></param>
public delegate void CPUScored(int points);

/// <summary>
/// Delegete that handles all score streaks
/// </summary>
/// <param name="streakOn"></param>
public delegate void ScoreStreak(bool streakOn);
