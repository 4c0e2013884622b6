using System;
using System.Collections.Generic;

/// <summary>
/// The event ranking board, the player's own score and rank on it, and the timed ranking bonus.
/// </summary>
public class HitParadeManager
{
	private Dictionary<uint, RankingData> _rankList = new Dictionary<uint, RankingData>();

	public int Score;
	public int Rank;

	// Ranking bonus: seconds left when it was set, its full length, its percent, and when it was set.
	private int _bonusTime;
	private int _bonusTotalTime;
	private int _bonusPercent;
	private DateTime _bonusSetTime = DateTime.Now;

	public HitParadeManager()
	{
	}

	/// <summary>
	/// A line already at that place is replaced.
	/// </summary>
	public void AddRankData(RankingData rankingData)
	{
		_rankList[rankingData.UID] = rankingData;
	}

	/// <summary>
	/// The line at that place (from 1); null past the end of the board.
	/// </summary>
	public RankingData GetRankData(uint UID)
	{
		if (!_rankList.ContainsKey(UID))
		{
			return null;
		}
		return _rankList[UID];
	}

	public int GetListCount()
	{
		return _rankList.Count;
	}

	public void ClearAll()
	{
		_rankList.Clear();
	}

	/// <summary>
	/// Starts a bonus of percent for countdown seconds (out of totalCountdown) from now.
	/// </summary>
	public void SetRankingBonus(int countdown, int percent, int totalCountdown)
	{
		_bonusTime = countdown;
		_bonusPercent = percent;
		_bonusTotalTime = totalCountdown;
		_bonusSetTime = DateTime.Now;
	}

	public void ResetRankingRonus()
	{
		_bonusTime = 0;
		_bonusPercent = 0;
		_bonusTotalTime = 0;
		_bonusSetTime = DateTime.Now;
	}

	/// <summary>
	/// Seconds of bonus that were left when it was set.
	/// </summary>
	public float GetBonusTime()
	{
		return _bonusTime;
	}

	/// <summary>
	/// Seconds gone since the bonus was set.
	/// </summary>
	public float GetBonusTick()
	{
		return (float)(DateTime.Now - _bonusSetTime).TotalSeconds;
	}

	public float GetBonusTotalTime()
	{
		return _bonusTotalTime;
	}

	public int GetBonusPercent()
	{
		return _bonusPercent;
	}
}
