/*
 * Stores enemy health, attack and drop-rate bonus for ten enemy ids at fifty levels each, parsed
 * from the EnemyData resource.
 */
using UnityEngine;

public class EnemyData
{

    public const int ENEMY_NUM = 10;
    public const int ENEMY_LV_NUM = 50;

    public static EnemyData[] enemyDatas;
    public int id;
    public int lv;
    public float health;
    public float attackPower;
    public float dropRateAdd;
    
    public static void LoadData()
    {
        enemyDatas = new EnemyData[ENEMY_NUM * ENEMY_LV_NUM];

        string[] row = TxtReadUtil.ReadFromFileInResources("Datas/EnemyData");
        EnemyData enemyData = new EnemyData();
        object[] array = ParseData.ParseObjects(enemyData.GetType(), row, 0, ENEMY_LV_NUM* ENEMY_NUM);
        for (int i = 0; i < array.Length; i++)
        {
            enemyDatas[i] = (EnemyData)array[i];
        }
    }
    public static EnemyData GetEnemyData(int id, int lvId)
    {
        // Loads the table on first use if it has not been loaded already.
        if (enemyDatas==null)
        {
            LoadData();
        }
		// The table is level-major, so id 3 at level 2 is entry 2 × 10 + 3 = 23.
		return enemyDatas[lvId * ENEMY_NUM + id];
    }
}
