/*
 * Holds the string identifiers of thirteen achievements as compile-time constants on a
 * MonoBehaviour that has no methods or state, so other code reads them by name.
 */
using UnityEngine;

public class Achievements : MonoBehaviour
{
	/// <summary>
	/// Const strings are copied into calling code at compile time, so changing a value only takes
	/// effect where callers are rebuilt.
	/// </summary>
	public const string Take_Off = "ACHIEVEMENT_ID_TAKE_OFF";
	public const string Resist_1 = "ACHIEVEMENT_ID_RESIST_1";
	public const string Resist_2 = "ACHIEVEMENT_ID_RESIST_2";
	public const string Resist_3 = "ACHIEVEMENT_ID_RESIST_3";
	public const string Fly_1 = "ACHIEVEMENT_ID_FLY_1";
	public const string Fly_2 = "ACHIEVEMENT_ID_FLY_2";
	public const string Fly_3 = "ACHIEVEMENT_ID_FLY_3";
	public const string Minions_1 = "ACHIEVEMENT_ID_MINIONS_1";
	public const string Minions_2 = "ACHIEVEMENT_ID_MINIONS_2";
	public const string Minions_3 = "ACHIEVEMENT_ID_MINIONS_3";
	public const string Save_Stars = "ACHIEVEMENT_ID_SAVE_STARS";
	public const string Each_Boss = "ACHIEVEMENT_ID_EACH_BOSS";
	public const string Slain_Bosses = "ACHIEVEMENT_ID_SLAIN_BOSSES";
}
