/*
 * Reads one row of equipment drop rates per enemy level from the comma-separated EnemyDropData
 * resource. Each row has an id column followed by fourteen rates, and the table is stored in
 * enemyDrapRatas.
 */
using UnityEngine;
using System;

public class EnemyDropRateData
{
    private const int DROP_EQUIP_NUM = 14;
    static public EnemyDropRateData[] enemyDrapRatas;

    int id;
    public float[] rate;
    public EnemyDropRateData( int num)
    {
        rate = new float[ num];
    }

    static public void LoadData()
    {
        int dataNum = EnemyData.ENEMY_LV_NUM;
        enemyDrapRatas = new EnemyDropRateData[dataNum];

        string[] row = TxtReadUtil.ReadFromFileInResources("Datas/EnemyDropData");

        for( int i=0; i< dataNum; i++)
        {
            EnemyDropRateData item = new EnemyDropRateData( DROP_EQUIP_NUM);
            // row[0] is skipped, so data starts on the second line. Column 0 is the id and columns
            // 1 to 14 are the rates; int.Parse and float.Parse throw on a malformed field.
            string[] cols = row[i+1].Split(',');
            item.id = int.Parse( cols[0]);
            for( int j= 0; j < DROP_EQUIP_NUM; j++)
            {
                item.rate[j] = float.Parse( cols[j + 1]);
            }
            enemyDrapRatas[i] = item;
        }
    }
}
