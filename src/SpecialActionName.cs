/*
 * Holds string constants naming special actions; being const, they are compile-time values and
 * need no instance of the class.
 */
using UnityEngine;

/// <summary>
/// The constant names and their text don't always match word for word, so search by both when
/// tracing where an action comes from.
/// </summary>
public class SpecialActionName
{
	public const string ACCESSPASS = "ACCESS PASS";
	public const string JUMPON_AirCondition = "JUMP ON AIRCONDITION";
	public const string JUMPON_Mattress = "JUMP ON MATTRESS";
	public const string STEPON_TREADMILL = "STEP ON TREADMILL";
	/// <summary>
	/// The name says turn jumper, but the text says rotary disk.
	/// </summary>
	public const string JUMPOVER_TURNJUMPER = "JUMP OVER ROTARY DISK";
	public const string SHOOTINGSUCCESS = "SHOTTING SUCCESS";
	public const string OVERTHEWALL = "SUCCESS OVER THE WALL";
	public const string BOWLINGSOCRE = "BOWLING SCORE";
	public const string FIGHT = "FIGHT";
	public const string NEWDAY = "NEW DAY";
	public const string COMPLETED_TASK = "TASK COMPLETED";
	public const string MISSION_COMPLETED = "MISSION COMPLETED";
	public const string RESET_POSITION = "RESET POSITION";
	public const string BOMB_BLAST = "BOMB BLAST";
	public const string CAR_CRASH = "CAR CRASH";
	public const string CANNON_LAUNCH = "CANNON LAUNCH";
	public const string HIT_CONVEYOR = "HIT CONVEYOR";
	public const string TREBUCHET_PROJECTILE = "TREBUCHET PROJECTILE";
	public const string ROCKET_RIDE = "ROCKET RIDE";
	public const string SURVIVAL = "SURVIVAL";

}
