/*
 * The threat kinds an animal aims with, as the bits of Threat.Threat.
 */
public static class ThreatType
{
	public const long
		ATTACK = Threat.Threat.ATTACK,
		COLLIDE = Threat.Threat.COLLIDE,
		MISSILL = Threat.Threat.MISSILE,
		SLOWDOWN = Threat.Threat.SLOWNDOWN;
}
