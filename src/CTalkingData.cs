/*
 * The bull's talking lines, read from the Datas/TalkingData table: m_Type is a TalkingType (0 self,
 * 1 outer), m_Id the line's number within its type. Commas in a line are stored as '#'.
 */
using UnityEngine;

public class CTalkingData
{
	public const int NUM = 37;

	private static CTalkingData[] datas;

	public int m_Id;
	public int m_Type;
	public string m_Dsp;

	public static void LoadData()
	{
		datas = new CTalkingData[NUM];
		string[] arr = TxtReadUtil.ReadFromFileInResources("Datas/TalkingData");
		CTalkingData t = new CTalkingData();

		object[] ts = ParseData.ParseObjects(t.GetType(), arr, 0, NUM);

		for (int i = 0; i < ts.Length; i++) {
			datas[i] = (CTalkingData)ts[i];
			datas[i].m_Dsp = datas[i].m_Dsp.Replace("#", ",");
		}
	}

	public static CTalkingData GetData(TalkingType type, int id)
	{
		for (int i = 0; i < datas.Length; i++) {
			if (datas[i].m_Type == (int)type && datas[i].m_Id == id) {
				return datas[i];
			}
		}
		return null;
	}
}
