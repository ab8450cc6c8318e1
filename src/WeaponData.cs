/*
 * Static stat table for every weapon at every level, parsed from the Datas/WeaponData resource
 * into a flat array of WEAPON_NUM times LEVEL_NUM rows.
 */
using UnityEngine;

public class WeaponData
{
	public static int LEVEL_NUM = 7;
	
	public static WeaponData[] weaponDatas;
	
	public static void LoadData()
	{
		weaponDatas = new WeaponData[BackpackManager.WEAPON_NUM * LEVEL_NUM];
		
		string[] txts = TxtReadUtil.ReadFromFileInResources("Datas/WeaponData");
		WeaponData data = new WeaponData();
		object[] objs = ParseData.ParseObjects(data.GetType(),txts,0,BackpackManager.WEAPON_NUM * LEVEL_NUM);
		for (int i = 0; i < objs.Length; i++) {
			weaponDatas[i] = (WeaponData)objs[i];
		}
	}
	
	public static WeaponData GetWeaponData(int id,int lv)
	{
		// Row index is id * LEVEL_NUM + lv, so the rows for one weapon sit together; weapon 2 at
		// level 3 is row 17.
		return weaponDatas[id * LEVEL_NUM + lv];
	}
	
	public int    m_Id;
	public string m_Name;
	public int    m_Parts1Id;
	public int    m_Parts1Count;
	public int	  m_Parts1Value;
	public int    m_Parts2Id;
	public int    m_Parts2Count;
	public int    m_Parts2Value;
	public float  m_ATK;
	public float  m_SHP;
	public float  m_ATKRange;
	public int    m_Bullet;
	public int	  m_CType;
	public int	  m_CCount;			
}
