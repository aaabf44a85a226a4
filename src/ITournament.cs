/*
 * Declares the state a tournament exposes: settings, player and table lists, blind and payout
 * structures, sounds, and clock, break and blind strings. Every member is a read-write property,
 * so an implementation must accept a write to each one.
 */
using System;
using System.Collections.Generic;
using PokerLibrary.Data;

namespace PokerLibrary
{
	public interface ITournament
	{
		bool AllowDblAddOn { get; set; }
		bool AllowRebuys { get; set; }
		int AvgStack { get; set; }
		System.DateTime BeginTime { get; set; }
		bool BountyTournament { get; set; }
		int BountyAmount { get; set; }
		BlindStructure BlindStruct { get; set; }
		BlindStructures BlindStructs { get; set; }
		bool BreakActive { get; set; }
		int BustedPlayerCount { get; set; }
		int BuyIn { get; set; }
		int ChipsStart { get; set; }
		bool ChipUpActive { get; set; }
		string ClockTimeString { get; set; }
		string CombinedBlindString { get; set; }
		/// <summary>
		/// Typed as RegisteredPlayersList, which raises a Reset notification whenever a contained
		/// player's property changes.
		/// </summary>
		RegisteredPlayersList CompositePlayers { get; set; }
		int CurrentLevel { get; set; }
		System.DateTime EndTime { get; set; }
		PokerErrors Errors { get; set; }
		/// <summary>
		/// The observable EventSounds list, so adding or removing an event sound raises a
		/// collection notification.
		/// </summary>
		EventSounds EventSounds { get; set; }
		string FinishString { get; set; }
		/// <summary>
		/// Uses the Games enum, whose values start at NLH = 0.
		/// </summary>
		Games GameType { get; set; }
		int HoldbackPercentage { get; set; }
		int HoldbackPool { get; set; }
		string Log { get; set; }
		int MaxPlayersPerTable { get; set; }
		MoveOrders MoveOrders { get; set; }
		string NextBreak { get; set; }
		string NextBreakVerbose { get; set; }
		int OverlayAmount { get; set; }
		List<int> PayoutsEachPlace { get; set; }
		PayStructs PaySchedule { get; set; }
		PayoutSchedule PaySchedule1 { get; set; }
		PayStructsFixed PayScheduleFixed { get; set; }
		PayStructs PayStructure { get; set; }
		PayStructsFixed PayStructureFixed { get; set; }
		int PlacesBeingPaid { get; set; }
		Players PlayersList { get; set; }
		decimal PrizePool { get; set; }
		int RebuyChips { get; set; }
		int RegisteredPlayerCount { get; set; }
		int RemainingPlayersCount { get; set; }
		Tables TableList { get; set; }
		TablePrefs TablePreferences { get; set; }
		bool TournamentIsComplete { get; set; }
		Urls Urls { get; set; }
	}

}
