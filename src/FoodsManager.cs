/*
 * Keeps a limited number of food items placed on spawn points taken from the children of potsTf.
 * Init creates an MTime, registers RefreshFood on its OnTime event, and Update advances that MTime
 * each frame. Each refresh takes a food from ResourceMgr and a random free pot, then hands both to
 * the food through Added. Pots move between the free list and occupiedFoodPot. RemoveFood undoes
 * AddFood by returning the food to its pool and the pot to the free list.
 */
using UnityEngine;
using System.Collections.Generic;


public class FoodsManager : MonoBehaviour {
    public Transform potsTf;
    public Transform foodsTf;

	public float refreshTime = 10f;
    public int maxExistFoodNum = 5;

    /// <summary>
    /// Count of foods currently placed. IsMaxNum compares it with maxExistFoodNum, and AddFood and
    /// RemoveFood keep it in step.
    /// </summary>
    int curFoodNum = 0;

    MTime mTime;
    List<FoodPot> foodPots = new List<FoodPot>();

    List<FoodPot> occupiedFoodPot = new List<FoodPot>();

    public bool debug = true;

    /// <summary>
    /// Per-type counts indexed by FoodController.Id. Init sizes it to 7 to match the 0 to 6 range
    /// drawn in GetRandomFood.
    /// </summary>
    int[] foodsNum;

    void Init() {
        GetFoodPots();
        mTime = new MTime(refreshTime); 
        mTime.OnTime += RefreshFood;
        mTime.Restart(true);


        foodsNum = new int[7];
        for (int i= 0; i< foodsNum.Length; ++i) {
            foodsNum[i]  = 0;
        }
    }

    public void GetFoodPots() {
        foodPots.Clear();
        for (int i = 0; i < potsTf.childCount; ++i)
        {
            Transform childTf = potsTf.GetChild(i);
            foodPots.Add(new FoodPot(childTf.gameObject, childTf.position));
        }
    }

	// Use this for initialization
	void Start () {
        Init();
	}
	
	// Update is called once per frame
	void Update () {
        if (mTime != null) mTime.Update();
	}

    bool IsMaxNum() {
        return curFoodNum >= maxExistFoodNum;
    }


    void AddFood(FoodController fC, FoodPot fP) {
        fC.Added(this, fP);
        curFoodNum += 1;
        foodsNum[fC.Id] += 1;
    }


    /// <summary>
    /// Undoes AddFood: the food goes back to the pool for its Id and the pot returns to the free
    /// list, so a pot can be reused only after this call.
    /// </summary>
    public void RemoveFood(FoodController fC, FoodPot fp) {
        ResourceMgr.Instance().m_FoodController_Pools[fC.Id].Free(fC);
        FreeFoodPot(fp);
        curFoodNum -= 1;
        foodsNum[fC.Id] -= 1;
    }

    void RefreshFood() {
        if (IsMaxNum()) return;

        FoodController fC = GetRandomFood();
        if (fC != null) {
            FoodPot fP = GetRandomFoodPot();
            if (fP != null) {
                AddFood(fC, fP);
            } else {
                // No free pot was found, so the food already taken from ResourceMgr goes back to
                // its pool instead of being left unused.
                ResourceMgr.Instance().m_FoodController_Pools[fC.Id].Free(fC);
            }
        }
    }


    FoodController GetRandomFood () {
        // Random.Range with ints excludes the upper bound, giving a type from 0 to 6. If that type
        // already has two placed, this refresh spawns nothing rather than trying another type.
        int fIndex = Random.Range(0, 7);
        if (foodsNum[fIndex] >= 2) return null;
         return ResourceMgr.Instance().GetFoodController(fIndex);
    }

    FoodPot GetRandomFoodPot () {
        if (foodPots.Count == 0) return null;
        int fPindex = Random.Range(0, foodPots.Count);
        FoodPot fPot = foodPots[fPindex];
        // Moving the pot to occupiedFoodPot stops it from being picked twice; FreeFoodPot moves it
        // back.
        foodPots.Remove(fPot);
        occupiedFoodPot.Add(fPot);
        return fPot;
    }

    void FreeFoodPot(FoodPot foodPot) {
        foodPot.Reset();
        occupiedFoodPot.Remove(foodPot);
        foodPots.Add(foodPot);
    }

    void OnDrawGizmos() {
        if (!debug) return;
        gizmosColor = Color.green;
        gizmosColor.a = 0.8f;
        Gizmos.color = gizmosColor;
        for (int i = 0; i < potsTf.childCount; ++i)
        {
            Gizmos.DrawSphere(potsTf.GetChild(i).position, 0.5f);
        }
    }

    Color gizmosColor;
}

public class FoodPot {
    public GameObject go;
    public Vector3 pot;
    int lastFoodId;
    float eatedTime;

    public FoodPot(GameObject go, Vector3 pot) {
        this.go = go;
        this.pot = pot;
        lastFoodId = -1;
    }

    public void Reset() {
        lastFoodId = -1;
    }
}
