/*
 * Loads a fixed table of 20 slot entries from the Datas/SlotData text resource and draws a
 * weighted random slot from it. SlotData.LoadData must run before a SlotManager is built, because
 * the constructor reads entries 0 to 19 through GetData. Each Slot gives read-only access to its
 * entry. The manager keeps the probabilities in an array indexed like slots, which GetRandomId
 * passes to MathUtil.
 */
using System;
using UnityEngine;

public class Slot
{

    private int id;
    private SlotData m_Data;

    public Slot(int id, SlotData data)
    {
        this.id = id;
        m_Data = data;
    }

    public int ObjectId
    {
        get { return m_Data.m_ObjectId; }
    }

    public int Num
    {
        get { return m_Data.m_Num; }
    }

    public float Probability
    {
        get { return m_Data.m_Probability; }
    }
}


public class SlotData
{
    static SlotData[] datas;

    public int m_Id;
    public int m_ObjectId;
    public int m_Num;
    public float m_Probability;

    public static void LoadData()
    {

        int length = SlotManager.NUM;
        datas = new SlotData[length];
        String[] file_data = TxtReadUtil.ReadFromFileInResources("Datas/SlotData");
        SlotData data = new SlotData();
        // Parsing uses SlotData's own type to build each row object, and only objs.Length entries
        // are copied into datas.
        object[] objs = ParseData.ParseObjects(data.GetType(), file_data, 0, length);
        for (int i = 0; i < objs.Length; i++)
        {
            datas[i] = (SlotData)objs[i];
        }
    }

    public static SlotData GetData(int id)
    {
        return datas[id];
    }

}

public class SlotManager
{

    public const int NUM = 20;

    public Slot[] slots;

    public float[] slotProbabilitys;

    public SlotManager()
    {
        slots = new Slot[NUM];
        slotProbabilitys = new float[NUM];
        {
            SlotData data;
            for (int i = 0; i < NUM; i++)
            {
                data = SlotData.GetData(i);
                slots[i] = new Slot(i, data);
                slotProbabilitys[i] = data.m_Probability;
            }
        }
    }

    /// <summary>
    /// The draw is delegated to MathUtil with slotProbabilitys, whose positions match slots.
    /// </summary>
    public int GetRandomId()
    {

        return MathUtil.getRandomByProbability(slotProbabilitys);

    }
}
