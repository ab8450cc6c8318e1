/// <summary>
/// Holds one equipment type's factors, each multiplied into the matching Equip stat together with
/// the Base and Strengthening values.
/// </summary>
public class TypeData
{
	public TypeData()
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
