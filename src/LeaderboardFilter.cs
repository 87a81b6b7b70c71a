/*
 * Which entries a leaderboard query covers: the world, friends, or Me.
 */
using UnityEngine;

public enum LeaderboardFilter
{
    World,
    Friends,
    Me
}
