/*
 * Runs a reward fly-in effect through one lazily created shared instance. InitPool must be called
 * with the coin and box prefabs before any StartAnimation or CanUseEffect, and the owner must call
 * Update every frame. The StartAnimation overloads turn a request into pooled sprites under the
 * MainPanelManager and track them in two active lists. Update moves each sprite along; when one
 * arrives, coins and gems are added to the panel counters and the sprite goes back to its pool. A
 * finished box either shows a reward dialog or spawns one new flight per weapon part, and
 * CorrectionNum runs once both lists are empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class DynamicBonusEffect{
    /// <summary>
    /// Created on the first call to Instance and kept in this static field afterwards.
    /// </summary>
    private static DynamicBonusEffect g_Instance;
    private GameObject coin_Prefab;
    private GameObject box_Prefab;

    /// <summary>
    /// Coin, gem, prop and part sprites all come from this pool, built from coin_Prefab, while
    /// boxes use pool_Box. StartAnimation(DBData) takes ownership of the request it is given and
    /// returns it to pool_DBData.
    /// </summary>
    private ObjectPool<DynamicObject> pool;
    private ObjectPool<DynamicObject_Box> pool_Box;
    public ObjectPool<DBData> pool_DBData;

    private int initSize = 30;
    private int addSize = 5;

    /// <summary>
    /// Active non-box flights and active boxes. Boxes are stored as the base type and cast back in
    /// Update_Dynamicbox, and IsCompleted is true only when both lists are empty.
    /// </summary>
    private List<DynamicObject> dynamicObjects = new List<DynamicObject>();
    private List<DynamicObject> dynamicBox = new List<DynamicObject>();


    public DynamicBonusEffect() { }

    //将该方法放在Init()里
    public static void Init()
    {
        Instance();
    }

    public static DynamicBonusEffect Instance()
    {
        if (g_Instance == null)
        {
            g_Instance = new DynamicBonusEffect();
        }
        return g_Instance;
    }


    /// <summary>
    /// The pools are null until this runs. Sprites use sizes 30 and 5, boxes and request data use 5
    /// and 2, and pool_DBData is given no NewObject.
    /// </summary>
    public void InitPool(GameObject coin_Prefab, GameObject box_Prefab)
    {
        this.coin_Prefab = coin_Prefab;
        this.box_Prefab = box_Prefab;

        pool = new ObjectPool<DynamicObject>(initSize, addSize);
        pool.NewObject = NewDynamicObject;
        pool.Init();

        pool_Box = new ObjectPool<DynamicObject_Box>(5, 2);
        pool_Box.NewObject = NewBox;
        pool_Box.Init();

        pool_DBData = new ObjectPool<DBData>(5, 2);
        pool_DBData.Init();
    }

    private DynamicObject NewDynamicObject()
    {
        // Each pooled sprite is created from the prefab, survives scene loads and is reset
        // (detached and deactivated) before it is handed to the pool.
        GameObject go = Object.Instantiate(coin_Prefab) as GameObject;
        Object.DontDestroyOnLoad(go);
        DynamicObject dynamicObject = new DynamicObject(go);
        dynamicObject.IReset();
        return dynamicObject;
    }

    private DynamicObject_Box NewBox()
    {
        GameObject go = Object.Instantiate(box_Prefab) as GameObject;
        // Depth 3 is set only when the box is created; reuse from the pool keeps it.
        go.GetComponent<UISprite>().depth = 3;
        Object.DontDestroyOnLoad(go);
        DynamicObject_Box dynamicObject = new DynamicObject_Box(go);
        dynamicObject.IReset();
        return dynamicObject;
    }

    public bool IsCompleted()
    {
        return dynamicObjects.Count == 0 && dynamicBox.Count == 0;
    }

    private void OnCompleted()
    {
        MainPanelManager.Instance().CorrectionNum();
    }

    /// <summary>
    /// The pool must have strictly more free objects than would be shown. For example, 700 coins
    /// show 6 sprites, so at least 7 free objects are needed.
    /// </summary>
    public bool CanUseEffect(int num, DynamicEffectType type)
    {
        if(type == DynamicEffectType.BOX)
        {
            int freeBoxNum = pool_Box.FreeSize();
            return (freeBoxNum > GetShowNum(num, type));
        }
        int freeNum = pool.FreeSize();
        return (freeNum > GetShowNum(num, type));
    }

    public void StartAnimation(DBData dbData)
    {
        if (dbData.type == DynamicEffectType.BOX)
        {
            Debug.Log(" start box animation");
            // A box with no positive part counts and no single item (internalId -1) shows nothing,
            // so its request goes straight back to the pool.
            if (!dbData.IsShowBox())
            {
                pool_DBData.Free(dbData);
                return;
            }
            // The box keeps dbData until it finishes; Update_Dynamicbox reads it then and frees
            // it.
            DynamicObject_Box dynamicObject = pool_Box.Obtain();
            dynamicObject.dbData = dbData;

            SetObjectParam(dynamicObject, dbData, 0, 0);
            return;
        }
        // showNum is at least 5 for coins and gems and equals num otherwise, so the division below
        // only runs with a positive divisor. Each sprite carries an equal integer share: 1234
        // coins give 10 sprites of 123, so the flights add 1230.
        int showNum = GetShowNum(dbData.num, dbData.type);
        for (int i = 0; i < showNum; ++i)
        {
            DynamicObject dynamicObject = pool.Obtain();
            SetObjectParam(dynamicObject, dbData, 0, dbData.num/showNum);
        }
        // A non-box request is only needed to set up the sprites, so it returns to the pool as
        // soon as they are launched.
        pool_DBData.Free(dbData);
    }

    private void SetObjectParam(DynamicObject dObject, DBData dbData, int index, int realityAddNum)
    {
        // SetParent zeroes the local transform first; the world position and scale below then
        // override it, so the sprite starts exactly at startPot whatever the parent's transform
        // is.
        SetParent(MainPanelManager.Instance().transform, dObject.go.transform);
        dObject.startPot = dbData.startPot;
        dObject.endPot = dbData.endPot;
        dObject.go.transform.position = dbData.startPot;
        dObject.go.transform.localScale = dbData.startScale;

        // Random launch velocity: horizontal from -1 to 1, upward 2 to 4 when the request names an
        // inner type and 3 to 5 otherwise. Together with DynamicObject's gravity of -10, this sets
        // the height and length of the burst.
        dObject.velocity = new Vector3(Random.Range(-1, 1f), dbData.IsHasInternalType()? Random.Range(2f, 4f) : Random.Range(3f, 5f), 0);
        dObject.delayTime = index * 0.08f;
        dObject.addNum = realityAddNum;

        dObject.type = dbData.type;
        // Each type picks its sprite and its active list; only BOX goes into dynamicBox. BOX and
        // PROP take endScale from the request, while the other types keep the reset value
        // Vector3.one.
        switch (dObject.type)
        {
            case DynamicEffectType.COIN:
                dObject.go.GetComponent<UISprite>().spriteName = "gold";
                dynamicObjects.Add(dObject);
                break;
            case DynamicEffectType.GEM:
                dObject.go.GetComponent<UISprite>().spriteName = "gem";
                dynamicObjects.Add(dObject);
                break;
            case DynamicEffectType.BOX:
                dObject.go.GetComponent<UISprite>().spriteName = "props_L";
                dObject.isScale = true;
                dObject.endScale = dbData.endScale;
                dynamicBox.Add(dObject);
                break;
            case DynamicEffectType.PROP:
                dObject.go.GetComponent<UISprite>().spriteName = "props_L";
                dObject.isScale = true;
                dObject.endScale = dbData.endScale;
                dynamicObjects.Add(dObject);
                break;
            case DynamicEffectType.PARTS:
                // The part index in internalId selects the sprite, so internalId 2 gives
                // weapon_parts2.
                dObject.go.GetComponent<UISprite>().spriteName = "weapon_parts" + dbData.internalId;
                dynamicObjects.Add(dObject);
                break;
        }

        // The widget is sized to the atlas sprite plus its padding, so the new spriteName shows at
        // its native pixel size.
        UISpriteData atlasSprite = dObject.go.GetComponent<UISprite>().GetAtlasSprite();
        int width = atlasSprite.width + atlasSprite.paddingLeft + atlasSprite.paddingRight;
        int height = atlasSprite.height + atlasSprite.paddingTop + atlasSprite.paddingBottom;
        dObject.go.GetComponent<UISprite>().SetDimensions(width, height);
    }

    /// <summary>
    /// Starts a box from raw values instead of a DBData, setting internalNum and internalType
    /// directly and giving the box a fresh request with them; 1 over 1 gives addNum 1.
    /// </summary>
    public void StartAnimation_Box(Vector3 startPot, Vector3 endPot, Vector3 startScale, Vector3 endScale,
     int internalNum, DynamicEffectType internalType, bool isInternal)
    {
        DynamicObject_Box dynamicObject = pool_Box.Obtain();
        dynamicObject.internalNum = internalNum;
        dynamicObject.internalType = internalType;
        dynamicObject.dbData = pool_DBData.Obtain();
        dynamicObject.dbData.num = internalNum;
        dynamicObject.dbData.internalType = internalType;
        SetObject(dynamicObject, startPot, endPot, startScale, endScale, DynamicEffectType.BOX, isInternal, 0, 1, 1);
    }

    /// <summary>
    /// Follows the same flow as StartAnimation(DBData) but takes values directly and has no request
    /// to free. A BOX type here is reported in the log.
    /// </summary>
    public void StartAnimation(int num, Vector3 startPot, Vector3 endPot, Vector3 startScale, Vector3 endScale, DynamicEffectType type, bool isInternal)
    {
        if(type == DynamicEffectType.BOX)
        {
            Debug.Log(" Error: The function can not use the box effect!");
        }
        int showNum = GetShowNum(num, type);
        for (int i = 0; i < showNum; ++i)
        {
            DynamicObject dynamicObject = pool.Obtain();
            SetObject(dynamicObject, startPot, endPot, startScale, endScale, type, isInternal, 0, num, showNum);
        }
    }

    private void SetObject(DynamicObject dObject, Vector3 startPot, Vector3 endPot, Vector3 startScale, Vector3 endScale, 
        DynamicEffectType type, bool isInternal, int index, int num, int showNum)
    {
        SetParent(MainPanelManager.Instance().transform, dObject.go.transform);
        dObject.startPot = startPot;
        dObject.endPot = endPot;
        dObject.go.transform.position = startPot;
        dObject.go.transform.localScale = startScale;

        // isInternal plays the part that IsHasInternalType plays in SetObjectParam and lowers the
        // launch speed.
        dObject.velocity = new Vector3(Random.Range(-1, 1f), isInternal ? Random.Range(2f, 4f) : Random.Range(3f, 5f), 0);
        dObject.delayTime = index * 0.08f;
        // Same integer share as SetObjectParam: 700 coins over 6 sprites give 116 each.
        dObject.addNum = num / showNum;

        dObject.type = type;
              
        // Unlike SetObjectParam, this path uses the gem1 sprite and the plain weapon_parts sprite,
        // and it does not resize the widget.
        switch (dObject.type)
        {
            case DynamicEffectType.COIN:
                dObject.go.GetComponent<UISprite>().spriteName = "gold";
                dynamicObjects.Add(dObject);
                break;
            case DynamicEffectType.GEM:
                dObject.go.GetComponent<UISprite>().spriteName = "gem1";
                dynamicObjects.Add(dObject);
                break;
            case DynamicEffectType.BOX:
                dObject.go.GetComponent<UISprite>().spriteName = "props_L";
                dObject.isScale = true;
                dObject.endScale = endScale;
                dynamicBox.Add(dObject);
                break;
            case DynamicEffectType.PROP:
                dObject.go.GetComponent<UISprite>().spriteName = "props_L";
                dObject.isScale = true;
                dObject.endScale = endScale;
                dynamicObjects.Add(dObject);
                break;
            case DynamicEffectType.PARTS:
                dObject.go.GetComponent<UISprite>().spriteName = "weapon_parts";
                dynamicObjects.Add(dObject);
                break;
        }
    }

    /// <summary>
    /// Maps a reward amount to how many sprites fly. For coins and gems the Clamp always lifts the
    /// first branch to 5: 100 coins give 5 sprites, 700 give 6 and 5000 give 10. Gems use
    /// thresholds 50 and 100 instead. Boxes, props and parts fly one sprite per unit, and any other
    /// type gives 0.
    /// </summary>
    private int GetShowNum(int num, DynamicEffectType type)
    {
        int showNum = 0;
        switch (type)
        {
            case DynamicEffectType.COIN:
                if (num < 500)
                {
                    showNum = Mathf.Min(num, 3);
                }
                else if(num < 1000)
                {
                    showNum = 6;
                }
                else {
                    showNum = 10;
                }
                showNum = Mathf.Clamp(showNum, 5, 15);
                break;
            case DynamicEffectType.GEM:
                if (num < 50)
                {
                    showNum = Mathf.Min(num, 3);
                }
                else if (num < 100)
                {
                    showNum = 6;
                }
                else
                {
                    showNum = 10;
                }
                showNum = Mathf.Clamp(showNum, 5, 15);
                break;
            case DynamicEffectType.BOX:
                showNum = num;
                break;
            case DynamicEffectType.PROP:
                showNum = num;
                break;
            case DynamicEffectType.PARTS:
                showNum = num;
                break;
        }
        return showNum;
    }

    /// <summary>
    /// Reparents the child and resets its local position, scale and rotation, so later assignments
    /// start from a clean transform.
    /// </summary>
    private void SetParent(Transform parent, Transform child)
    {
        child.parent = parent;
        child.localPosition = Vector3.zero;
        child.localScale = Vector3.one;
        child.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Because of the early return, OnCompleted runs only in the frame where the last active object
    /// finishes, not in every idle frame.
    /// </summary>
    public void Update()
    {
        if (IsCompleted())
            return;
        Update_Dynamic();
        Update_Dynamicbox();
        if (IsCompleted())
            OnCompleted();
    }

    private void Update_Dynamic()
    {
        DynamicObject dynamicObject;
        // After Free and Remove, i is decremented so the element that shifts into slot i is not
        // skipped.
        for (int i = 0; i < dynamicObjects.Count; ++i)
        {
            dynamicObject = dynamicObjects[i];
            dynamicObject.Update();
            if (dynamicObject.isOver)
            {
                // Only coins and gems change counters here; every finished type, props and parts
                // included, triggers the panel's scale tween for its type.
                if (dynamicObject.type == DynamicEffectType.COIN)
                {
                    MainPanelManager.Instance().AddCoinNum(dynamicObject.addNum);
                }
                else if (dynamicObject.type == DynamicEffectType.GEM)
                {
                    MainPanelManager.Instance().AddGemNum(dynamicObject.addNum);
                }
                MainPanelManager.Instance().StartTweenScale(dynamicObject.type);
                pool.Free(dynamicObject);
                dynamicObjects.Remove(dynamicObject);
                i--;
            }
        }
    }

    /// <summary>
    /// A finished box ends in one of two ways. With a single item (internalId not -1) it shows a
    /// reward dialog if showDlg is set. Otherwise every weapon part index with a positive count
    /// becomes its own flight, starting from the box's current position and scale.
    /// </summary>
    private void Update_Dynamicbox()
    {
        DynamicObject_Box dynamicObject;
        for(int i = 0; i<dynamicBox.Count; ++i)
        {
            dynamicObject = (DynamicObject_Box)dynamicBox[i];
            dynamicObject.Update();
            if (dynamicObject.isOver)
            {
                if(dynamicObject.dbData.internalId != -1)
                {
                    if (dynamicObject.dbData.showDlg)
                    {
                        RewardDlg(dynamicObject.dbData);
                    }
                }
                else
                {
                    int[] parts = dynamicObject.dbData.weaponPartsNums;
                    for (int j = 0; j < parts.Length; ++j)
                    {
                        if(parts[j] > 0)
                        {
                            // type and internalType both take the box's internalType, and
                            // internalId j picks weapon_parts plus j when that type is PARTS. The
                            // new sprites join dynamicObjects, which was already updated this
                            // frame, so they first move on the next Update.
                            DBData dbData = pool_DBData.Obtain();
                            dbData.num = parts[j];
                            dbData.startPot = dynamicObject.go.transform.position;
                            dbData.endPot = MainPanelManager.Instance().GetDynamicEffectEndPot(dynamicObject.dbData.internalType);
                            dbData.startScale = dynamicObject.go.transform.localScale;
                            dbData.endScale = Vector3.one;
                            dbData.type = dynamicObject.dbData.internalType;
                            dbData.internalType = dbData.type;
                            dbData.internalId = j;
                            StartAnimation(dbData);
                        }
                    }
                }
                // The request and the box go back to their pools only after the loop above,
                // because the loop still reads both.
                pool_DBData.Free(dynamicObject.dbData);
                pool_Box.Free(dynamicObject);
                dynamicBox.Remove(dynamicObject);
                i--;
            }
        }
    }

    /// <summary>
    /// Builds a one-entry reward list from the box's inner type and count, taking the entry from
    /// RewardDlgData's pool, and hands the list to the panel's reward dialog manager. Types not
    /// listed in the switch leave the entry's name unchanged.
    /// </summary>
    private void RewardDlg(DBData dbData)
    {
        List<RewardDlgData> dlgDatas = new List<RewardDlgData>();
        RewardDlgData dlgData = RewardDlgData.Instance().pool.Obtain();
        switch (dbData.internalType)
        {
            case DynamicEffectType.COIN:
                dlgData.name = "gold";
                break;
            case DynamicEffectType.GEM:
                dlgData.name = "gem_icon";
                break;
            case DynamicEffectType.HAMBURGER:
                dlgData.name = "humberger_icon";
                break;
            case DynamicEffectType.PARTS:
                dlgData.name = "weapon_parts" + dbData.internalId;
                break;
        }
        dlgData.num = dbData.num;
        dlgDatas.Add(dlgData);
        MainPanelManager.Instance().rewardDlgMgr.StartShowRewardData(dlgDatas);
    }
}
