/*
 * Loads a 60-row table of player stats per level (attack, HP, experience) from the PlayerData
 * resource and serves rows by level.
 */
using UnityEngine;

public class BullPlayerData  {

    public const int LEVEL = 60;
    static BullPlayerData[] datas;
	public int m_Level;
	public int m_ATK;
	public int m_HP;
	public int m_Exp;

    public static void LoadData()
    {
		int num = LEVEL;
        datas = new BullPlayerData[num];

        string[] row = TxtReadUtil.ReadFromFileInResources("Datas/PlayerData");
		BullPlayerData playerData = new BullPlayerData();

		object[] array = ParseData.ParseObjects(playerData.GetType(), row, 0, num);
        for (int i = 0; i < array.Length; i++)
        {
            datas[i] =(BullPlayerData)array[i];
        }
    }

    public static BullPlayerData GetData( int lv)
    {
        // The level itself is the index, so valid levels run from 0 to LEVEL-1, and LoadData must
        // have run first.
        return datas[lv];
    }
}
