/// <summary>
/// Holds the multipliers Equip applies as the last factor of each stat, chosen by the item's
/// strengthening level.
/// </summary>
public class Strengthening
{
	public Strengthening()
	{
	}
	public float LifeRate
	{
		get; set;
	}
	public float AttackRate
	{
		get; set;
	}
	public float SpeedRate
	{
		get; set;
	}
	public float LifeRestoreRate
	{
		get; set;
	}
	public float AttackIntervalRate
	{
		get; set;
	}
	public float VertigoRate
	{
		get; set;
	}
}
