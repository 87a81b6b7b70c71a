using System;
using System.Diagnostics;

namespace DataPlatform
{
	/// <summary>
	/// Helper for creating and sending telemetry events.
	/// </summary>
	public class Events
	{
		/// <summary>
		/// AirTrisCollected event
		/// </summary>
		/// <param name="UserId">UserId param.</param>
		/// <param name="PlayerSessionId">PlayerSessionId param.</param>
		/// <param name="NumAirTris">NumAirTris param.</param>
		[Conditional("UNITY_XBOXONE")]
		public static void SendAirTrisCollected(string UserId, ref Guid PlayerSessionId, int NumAirTris)
		{
		}

		/// <summary>
		/// ApocalypseRegionEnd event
		/// </summary>
		/// <param name="UserId">UserId param.</param>
		/// <param name="PlayerSessionId">PlayerSessionId param.</param>
		/// <param name="RegionCount">RegionCount param.</param>
		[Conditional("UNITY_XBOXONE")]
		public static void SendApocalypseRegionEnd(string UserId, ref Guid PlayerSessionId, int RegionCount)
		{
		}

		/// <summary>
		/// ApocalyseRoundEnd event
		/// </summary>
		/// <param name="UserId">UserId param.</param>
		/// <param name="PlayerSessionId">PlayerSessionId param.</param>
		/// <param name="Score">Score param.</param>
		[Conditional("UNITY_XBOXONE")]
		public static void SendApocalyseRoundEnd(string UserId, ref Guid PlayerSessionId, int Score)
		{
		}

		/// <summary>
		/// BasicRoundEnd event
		/// </summary>
		/// <param name="UserId">UserId param.</param>
		/// <param name="PlayerSessionId">PlayerSessionId param.</param>
		/// <param name="Score">Score param.</param>
		[Conditional("UNITY_XBOXONE")]
		public static void SendBasicRoundEnd(string UserId, ref Guid PlayerSessionId, int Score)
		{
		}

		/// <summary>
		/// CloudTouched event
		/// </summary>
		/// <param name="UserId">UserId param.</param>
		/// <param name="PlayerSessionId">PlayerSessionId param.</param>
		/// <param name="CloudTouchCount">CloudTouchCount param.</param>
		[Conditional("UNITY_XBOXONE")]
		public static void SendCloudTouched(string UserId, ref Guid PlayerSessionId, int CloudTouchCount)
		{
		}

		/// <summary>
		/// GameProgress event
		/// </summary>
		/// <param name="UserId">UserId param.</param>
		/// <param name="PlayerSessionId">PlayerSessionId param.</param>
		/// <param name="CompletionPercent">CompletionPercent param.</param>
		[Conditional("UNITY_XBOXONE")]
		public static void SendGameProgress(string UserId, ref Guid PlayerSessionId, float CompletionPercent)
		{
		}

		/// <summary>
		/// LabyrinthRoundEnd event
		/// </summary>
		/// <param name="UserId">UserId param.</param>
		/// <param name="PlayerSessionId">PlayerSessionId param.</param>
		/// <param name="Score">Score param.</param>
		[Conditional("UNITY_XBOXONE")]
		public static void SendLabyrinthRoundEnd(string UserId, ref Guid PlayerSessionId, int Score)
		{
		}

		/// <summary>
		/// LevelUp event
		/// </summary>
		/// <param name="UserId">UserId param.</param>
		/// <param name="PlayerSessionId">PlayerSessionId param.</param>
		/// <param name="Level">Level param.</param>
		[Conditional("UNITY_XBOXONE")]
		public static void SendLevelUp(string UserId, ref Guid PlayerSessionId, int Level)
		{
		}

		/// <summary>
		/// MultiplayerRoundEnd event
		/// </summary>
		/// <param name="UserId">UserId param.</param>
		/// <param name="RoundId">RoundId param.</param>
		/// <param name="SectionId">SectionId param.</param>
		/// <param name="PlayerSessionId">PlayerSessionId param.</param>
		/// <param name="MultiplayerCorrelationId">MultiplayerCorrelationId param.</param>
		/// <param name="GameplayModeId">GameplayModeId param.</param>
		/// <param name="MatchTypeId">MatchTypeId param.</param>
		/// <param name="DifficultyLevelId">DifficultyLevelId param.</param>
		/// <param name="TimeInSeconds">TimeInSeconds param.</param>
		/// <param name="ExitStatusId">ExitStatusId param.</param>
		[Conditional("UNITY_XBOXONE")]
		public static void SendMultiplayerRoundEnd(string UserId, ref Guid RoundId, int SectionId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int MatchTypeId, int DifficultyLevelId, float TimeInSeconds, int ExitStatusId)
		{
		}

		/// <summary>
		/// MultiplayerRoundStart event
		/// </summary>
		/// <param name="UserId">UserId param.</param>
		/// <param name="RoundId">RoundId param.</param>
		/// <param name="SectionId">SectionId param.</param>
		/// <param name="PlayerSessionId">PlayerSessionId param.</param>
		/// <param name="MultiplayerCorrelationId">MultiplayerCorrelationId param.</param>
		/// <param name="GameplayModeId">GameplayModeId param.</param>
		/// <param name="MatchTypeId">MatchTypeId param.</param>
		/// <param name="DifficultyLevelId">DifficultyLevelId param.</param>
		[Conditional("UNITY_XBOXONE")]
		public static void SendMultiplayerRoundStart(string UserId, ref Guid RoundId, int SectionId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int MatchTypeId, int DifficultyLevelId)
		{
		}

		/// <summary>
		/// PlayerSessionEnd event
		/// </summary>
		/// <param name="UserId">UserId param.</param>
		/// <param name="PlayerSessionId">PlayerSessionId param.</param>
		/// <param name="MultiplayerCorrelationId">MultiplayerCorrelationId param.</param>
		/// <param name="GameplayModeId">GameplayModeId param.</param>
		/// <param name="DifficultyLevelId">DifficultyLevelId param.</param>
		/// <param name="ExitStatusId">ExitStatusId param.</param>
		[Conditional("UNITY_XBOXONE")]
		public static void SendPlayerSessionEnd(string UserId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId, int ExitStatusId)
		{
		}

		/// <summary>
		/// PlayerSessionPause event
		/// </summary>
		/// <param name="UserId">UserId param.</param>
		/// <param name="PlayerSessionId">PlayerSessionId param.</param>
		/// <param name="MultiplayerCorrelationId">MultiplayerCorrelationId param.</param>
		[Conditional("UNITY_XBOXONE")]
		public static void SendPlayerSessionPause(string UserId, ref Guid PlayerSessionId, string MultiplayerCorrelationId)
		{
		}

		/// <summary>
		/// PlayerSessionResume event
		/// </summary>
		/// <param name="UserId">UserId param.</param>
		/// <param name="PlayerSessionId">PlayerSessionId param.</param>
		/// <param name="MultiplayerCorrelationId">MultiplayerCorrelationId param.</param>
		/// <param name="GameplayModeId">GameplayModeId param.</param>
		/// <param name="DifficultyLevelId">DifficultyLevelId param.</param>
		[Conditional("UNITY_XBOXONE")]
		public static void SendPlayerSessionResume(string UserId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId)
		{
		}

		/// <summary>
		/// PlayerSessionStart event
		/// </summary>
		/// <param name="UserId">UserId param.</param>
		/// <param name="PlayerSessionId">PlayerSessionId param.</param>
		/// <param name="MultiplayerCorrelationId">MultiplayerCorrelationId param.</param>
		/// <param name="GameplayModeId">GameplayModeId param.</param>
		/// <param name="DifficultyLevelId">DifficultyLevelId param.</param>
		[Conditional("UNITY_XBOXONE")]
		public static void SendPlayerSessionStart(string UserId, ref Guid PlayerSessionId, string MultiplayerCorrelationId, int GameplayModeId, int DifficultyLevelId)
		{
		}

		/// <summary>
		/// PortalWorldEntered event
		/// </summary>
		/// <param name="UserId">UserId param.</param>
		/// <param name="PlayerSessionId">PlayerSessionId param.</param>
		/// <param name="NumPortalsEntered">NumPortalsEntered param.</param>
		[Conditional("UNITY_XBOXONE")]
		public static void SendPortalWorldEntered(string UserId, ref Guid PlayerSessionId, int NumPortalsEntered)
		{
		}

		/// <summary>
		/// RegionEnd event
		/// </summary>
		/// <param name="UserId">UserId param.</param>
		/// <param name="PlayerSessionId">PlayerSessionId param.</param>
		/// <param name="PerfectRegion">PerfectRegion param.</param>
		[Conditional("UNITY_XBOXONE")]
		public static void SendRegionEnd(string UserId, ref Guid PlayerSessionId, int PerfectRegion)
		{
		}

	}
}
