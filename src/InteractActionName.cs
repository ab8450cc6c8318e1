/*
 * Groups string constants that name interaction actions; each is a compile-time string, so any
 * text compared against them must match exactly, including spaces and case.
 */
using UnityEngine;

public class InteractActionName {

    public const string COLLIDE = "Collide";
    public const string ATTACK = "Attack";
    public const string JUMPOVER = "Jump over";
    public const string TONGUE = "Tongue";
    public const string JUMPON = "Jump on";
    public const string TREADMILL= "Treadmill";
    public const string ACCESS = "Access";
    public const string SHOTSUCCESS = "Shot success";
    public const string BOWLINGSOCRE = "Bowling socre";
    public const string FIGHT = "Fight";
    public const string NEWDAY = "NewDay";
    public const string HITBY = "Hit by";
    public const string FLYON = "Fly on";
}
