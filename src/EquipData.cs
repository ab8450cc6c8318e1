/*
 * Fills static equipment tables from the EquipeData resource and builds the sixteen equipment
 * records that pair a type with a base. Equip reads all four arrays. Both LoadEquipData and
 * GenerateEquipData must therefore run before any Equip property is used.
 */
using System;
using UnityEngine;

public class EquipData
{
	public const int TYPENUM = 4;
	public const int EQUIPNUM = 4;
	public const int MAX_STRENGTHNUM = 13;

	public int id;
	public string name;
	public int typeId;
	public int baseId;
	public static TypeData[] typeDatas = new TypeData[TYPENUM];
	public static Base[] bases = new Base[TYPENUM];
	public static Strengthening[] strengthenings = new Strengthening[TYPENUM * MAX_STRENGTHNUM];
	public static EquipData[] equipDatas = new EquipData[TYPENUM * EQUIPNUM];

	public static void LoadEquipData()
	{
		string[] row = TxtReadUtil.ReadFromFileInResources("Datas/EquipeData");
		object[] array ;

		Type typeOfTypedata = new TypeData().GetType();
		for (int i = 0; i < TYPENUM; i++)
		{
			// Type entries sit on every second row of the resource: rows 0, 2, 4 and 6.
			array = ParseData.ParseObjects(typeOfTypedata, row, 2 * i, 1);
			typeDatas[i] = (TypeData)array[0];
		}

		// The four base entries occupy rows 8 to 11.
		array = ParseData.ParseObjects(new Base().GetType(), row, 8, 4);
		for (int i = 0; i < bases.Length; i++)
		{
			bases[i] = (Base)array[i];
		}

		// The 52 strengthening entries, TYPENUM × MAX_STRENGTHNUM, start at row 13.
		array = ParseData.ParseObjects(new Strengthening().GetType(), row, 13, 52);
		for (int i = 0; i < strengthenings.Length; i++)
		{
			strengthenings[i] = (Strengthening)array[i];
		}
	}
	public static void GenerateEquipData()
	{
		for (int i = 0; i < TYPENUM; i++)
		{
			for (int j = 0; j < EQUIPNUM; j++)
			{
				// Type 2 paired with base 3 gets id 11.
				int id = i * EQUIPNUM + j;
				EquipData item = new EquipData();
				item.id = id;
				item.typeId = i;
				item.baseId = j;
				equipDatas[id] = item;
			}
		}
	}
}
