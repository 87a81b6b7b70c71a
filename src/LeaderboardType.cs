/*
 * Leaderboard period: the all-time board or the daily board.
 */
using UnityEngine;

public enum LeaderboardType
{
    AllTime,
    Daily
}
