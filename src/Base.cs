/// <summary>
/// Holds one base entry's stat values, the first factor in each Equip stat product alongside
/// TypeData and Strengthening.
/// </summary>
public class Base
{
	public Base()
	{
	}
	public float LifeAdd
	{
		get; set;
	}
	public float AttackAdd
	{
		get; set;
	}
	public float SpeedAdd
	{
		get; set;
	}
	public float LifeRestoreAdd
	{
		get; set;
	}
	public float AttackInterval
	{
		get; set;
	}
	public float VertigoTime
	{
		get; set;
	}
}
