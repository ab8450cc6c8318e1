using UnityEngine;

public class WeaponController : IInteract
{
    public float damage;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public virtual void Equip(GameObject source)
    {

    }

    public virtual void UnEquip(GameObject source)
    {
    }

    public virtual bool Attack(GameObject source, GameObject target)
    {
        return false;
    }

    public virtual bool Reload(GameObject source)
    {


        return false;
    }
}
