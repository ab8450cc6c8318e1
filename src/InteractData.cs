/*
 * Holds per-object score values and a static table of them keyed by name, which is filled once
 * from a text resource. LoadData must run before GetInteractData, which reads the table directly.
 */
using UnityEngine;
using System.Collections.Generic;

public class InteractData {

    public float BlowUpScore;
    public float WipeOutScore;
    public float CatapultScore;

    public string name {
        set;
        get;
    }
    public string showname
    {
        set;
        get;
    }
    public float collideScore {
        get;
        set;
    }

    public float collideScore_Add {
        get;
        set;
    }

    public float attackScore {
        get;
        set;
    }

    public float jumpOverScore {
        get;
        set;
    }

    public float tongueScore {
        get;
        set;
    }

    public float interactScore_Add {
        get;
        set;
    }

    public float jumpOnScore
    {
        get;
        set;
    }

	public float accessScore
	{
		get;
		set;
	}

    public float shotSuccessScore
    {
        get;
        set;
    }

    public static Dictionary<string, InteractData> datas = null;

    public static void LoadData() {

        // Loading runs only while datas is null, so repeated calls reuse the first table.
        if (datas == null) {
            datas = new Dictionary<string, InteractData>();

            string[] types = TxtReadUtil.ReadFromFileInResources("Datas/ObjectScoreDatas");
            InteractData tempData = new InteractData();

            // Passes 0 and types.Length - 2 as the row bounds to ParseObjects, with this type as
            // the template; a repeated name makes Dictionary.Add throw after datas is already set,
            // so later calls skip loading.
            foreach (InteractData data in ParseData.ParseObjects(tempData.GetType(), types, 0, types.Length - 2)) {
                datas.Add(data.name, data);
            }
        }
    }

    public static InteractData GetInteractData(string name) {
        // Returns null for unknown names; datas must already be loaded, since this method does not
        // call LoadData.
        if (datas.ContainsKey(name)) {
            return datas[name];
        }

        return null;
    }
}
