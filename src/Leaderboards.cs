/*
 * Holds three leaderboard identifier strings as constants and has no behavior.
 */
using UnityEngine;

public class Leaderboards : MonoBehaviour
{
	public const string Minions = "LEADERBOARD_ID_MINIONS";
	public const string Time = "LEADERBOARD_ID_TIME";
	public const string Bosses = "LEADERBOARD_ID_BOSSES";
}
