/*
 * Loads the level-object table from a text resource into a static array of LV_OBJECT_NUM entries.
 * The throwaway instance only supplies the type for parsing, and table order gives each id.
 */
using UnityEngine;

/**
 * 关卡物体数据表
 * */
public class LvObjectData {
	
	public static LvObjectData[] datas;
	public int m_Id;
	public string m_Name;
	public string m_ParentName;
	
	/**
	 * 加载数据
	 * */
	public static void LoadData()
	{
		int lvObjNum = LvResourceMgr.LV_OBJECT_NUM;
		datas = new LvObjectData[lvObjNum];
		string[] names = TxtReadUtil.ReadFromFileInResources("Datas/LvObjectsData");
		LvObjectData lvObjData = new LvObjectData();
		object[] objs = ParseData.ParseObjects(lvObjData.GetType(),names,0,lvObjNum);
		for(int i=0;i<objs.Length;i++)
			datas[i] = (LvObjectData)objs[i];
	}
}
