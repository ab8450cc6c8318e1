/*
 * Keeps a static table of bull life, attack and speed values per type and level, filled from the
 * BullProperty text resource.
 */
using UnityEngine;

public class BullData
{
	/**列表长*/
	private const int NUM = 60;
	/**最大等级*/
	private const int MAXLV = 20;

	private float life;
	private float attack;
	private float speed;

	/** 生成表格*/
	private static BullData[] bulldatas = new BullData[NUM];
	
	/** 数据*/
	public static void LoadBullData ()
	{
		string[] rows = TxtReadUtil.ReadFromFileInResources ("Datas/BullProperty");
		
		BullData bullData = new BullData ();
        object[] array = ParseData.ParseObjects(bullData.GetType(), rows, 0, NUM);
        for (int i = 0; i < NUM; i++) {
            bulldatas[i] = (BullData)array[i];
		}
	}
	
	public BullData GetBullData (int type, int lv)
	{
		// Each type takes MAXLV consecutive rows, so type 2 at level 5 reads entry 45; the 60
		// entries cover three types.
		return bulldatas[type * MAXLV + lv];
	}
}
