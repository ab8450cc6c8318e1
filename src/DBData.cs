/*
 * Request object for one reward effect. It is taken from DynamicBonusEffect's pool_DBData, filled
 * by the caller and passed to StartAnimation, which returns it to the pool.
 */
using UnityEngine;

/// <summary>动态奖励类， 取得动态效果的各种信息</summary>
public class DBData : IPoolable {
    public int num;
    public Vector3 startPot;
    public Vector3 endPot;
    public Vector3 startScale;
    public Vector3 endScale;
    public DynamicEffectType type;
    public DynamicEffectType internalType;
    public int[] weaponPartsNums;
    public int internalId;
    public bool showDlg;

    public DBData()
    {
        // Holds one count per weapon part index; a finished box spawns a flight for each index
        // whose count is positive.
        weaponPartsNums = new int[GameData.PARTSNUM];
        InitPartsNum();
    }

    private void InitPartsNum()
    {
        for(int i=0; i<weaponPartsNums.Length; ++i)
        {
            weaponPartsNums[i] = 0;
        }
    }

    /// <summary>是否能显示箱子</summary>
    public bool IsShowBox()
    {
        // The constructor leaves internalId at 0; IReset (run by the pool on each new one) sets the
        // -1 that means no single item.
        for(int i=0; i<weaponPartsNums.Length; ++i)
        {
            if (weaponPartsNums[i] > 0)
                return true;
        }
        if (internalId != -1)
            return true;
        return false;
    }

    public bool IsHasInternalType()
    {
        // A non-EMPTY internalType lowers the launch speed in SetObjectParam.
        return (internalType == DynamicEffectType.EMPTY) ? false : true;
    }

	public void IReset () {
        num = 0;
        type = DynamicEffectType.EMPTY;
        internalType = DynamicEffectType.EMPTY;
        InitPartsNum();
        // -1 marks no single item, which sends a finished box down the weapon-parts path.
        internalId = -1;
        showDlg = false;
	}

	public void IDestory () {
	
	}
}
