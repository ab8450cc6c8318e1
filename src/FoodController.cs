/*
 * A pooled food item. Using it feeds the player through the bull controller, then returns it to
 * its FoodsManager along with its pot, or to the resource pool indexed by Id.
 */
using UnityEngine;

public class FoodController : SProps
{
    private int m_Id;
    public int Id
    {
        get { return m_Id; }
        set { m_Id = value; }
    }

    FoodsManager foodsMgr;
    FoodPot fP;

    public float addHp = 10;
    public float addHunger = 10;

    public override void _OnUse()
    {
        SimulatorWorldController.instance.BPC.EatFood(this);
        // Food placed through Added goes back to its manager. Anything else needs an Id that
        // indexes the pool array.
        if (this.foodsMgr != null)
            foodsMgr.RemoveFood(this, fP);
        else
            ResourceMgr.Instance().m_FoodController_Pools[Id].Free(this);
    }

    public override void _IReset()
    {
        // Unity's equality treats a destroyed object as null, so a reset after destruction does
        // nothing.
        if (this == null)
            return;

        base._IReset();
        // The manager links are cleared so the pooled item is not returned to an old manager.
        this.foodsMgr = null;
        this.fP = null;
        if (this.gameObject != null)
            gameObject.SetActiveRecursively(false);
    }

    public void Added(FoodsManager foodsMgr, FoodPot fP)
    {
        this.foodsMgr = foodsMgr;
        this.fP = fP;

        gameObject.SetActiveRecursively(true);
        this.SetParentNode(foodsMgr.foodsTf, fP.pot);
    }

    public void Show(Transform parent, Vector3 position)
    {
        gameObject.SetActiveRecursively(true);
        this.SetParentNode(parent, position);

    }


}
