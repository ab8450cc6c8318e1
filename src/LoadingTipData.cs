/*
 * Holds the TIP_NUM tips parsed from the Datas/Tips resource text. LoadData must run before
 * GetLoadingTipData, which indexes the array directly.
 */
using UnityEngine;

public class LoadingTipData  {

	private static LoadingTipData[] datas;

	public int m_Id;
	public string m_Dsp;

	/// <summary>
	/// 设定数据.
	/// </summary>
	public static void  LoadData()
	{
		int dataNum =  LoadingTipManager.TIP_NUM;
		
		datas = new LoadingTipData[dataNum];
		string[] arr = TxtReadUtil.ReadFromFileInResources("Datas/Tips");
		LoadingTipData t = new LoadingTipData();

		object[] ts = ParseData.ParseObjects (t.GetType (), arr, 0, dataNum);
		
		for (int i = 0; i < ts.Length; i++) {
			datas[i] = (LoadingTipData)ts[i];
			// Commas in a tip are stored as '#' in the text and restored here.
			datas[i].m_Dsp = datas[i].m_Dsp.Replace("#",",");
		}
	}

	
	/// <summary>
	/// Gets the paramter data.
	/// </summary>
	/// <returns>The paramter data.</returns>
	/// <param name="id">Identifier.</param>
	public static LoadingTipData GetLoadingTipData(int id)
	{
		return datas[id];
	}


}
