/*
 * Flies a pooled projectile from an enemy's attack point toward a target. Shot copies the attack
 * point's local pose, doubles its scale, detaches the shell into world space and applies a launch
 * velocity. OnCollisionEnter reports the hit to the owning EnemyController, and Update returns the
 * shell to that enemy's pool once it has hit and nearly stopped. IReset deactivates the shell and
 * drops the owner so it can be reused.
 */
using UnityEngine;

/// <summary>
/// 敌人攻击子弹
/// </summary>

public class EnemyAttackShell : MonoBehaviour , IPoolable{
    private Vector3 dir;
    private EnemyController eC;
    private bool attacked;
    private float v = 5;
    private float maxMoveTime = 10;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
        if (attacked)
        {
            // 0.010000001 is about 0.1 squared, so this means a speed below roughly 0.1.
            if (rigidbody.velocity.sqrMagnitude < 0.010000001f)
            {
                ResourceMgr.Instance().m_EnemyAttackShell_Pools[eC.attackShellId].Free(this);
            }
        }
	}
    public void Shot(EnemyController eC, Vector3 targetPot)
    {
        attacked = false;
        this.eC = eC;
        gameObject.SetActiveRecursively(true);
        gameObject.transform.parent = eC.attackPotTf.parent;
        gameObject.transform.localPosition = eC.attackPotTf.localPosition;
        gameObject.transform.localRotation = eC.attackPotTf.localRotation;
        gameObject.transform.localScale = eC.attackPotTf.localScale * 2f;
        gameObject.transform.parent = null;
        eC.ClearAttackRecords();
        ComputDir(targetPot);
        rigidbody.AddForce(dir, ForceMode.VelocityChange);
    }

    private void ComputerV(float l) {
        // Horizontal speed covers the distance in 10 s but never drops under 5; 80 units gives 8,
        // and 30 gives 5.
        v = l / maxMoveTime;
        if (v < 5) {
            v = 5;
        }
    }

    private void ComputDir(Vector3 targetPot) {
        string type = M3DUtil.GetTrueName(name);
        if (type == "EnemyAttackShell_3" || type == "EnemyAttackShell_5")
        {
            ComputDir_Line(targetPot);
        }
        else
        {
            ComputDir_Parabola(targetPot);
        }
    }

    /// <summary>
    /// 计算抛物线方向向量
    /// </summary>
    /// <param name="targetPot"></param>
    private void ComputDir_Parabola(Vector3 targetPot)
    {
        Vector3 start = transform.position;
        dir = targetPot - start;
        float l = Mathf.Sqrt(dir.x * dir.x + dir.z * dir.z);
        float h = dir.y;

        ComputerV(l);
        float t = l / v;
        float g = Physics.gravity.y;
        // This follows from h = vy * t + 0.5 * g * t * t with g negative. For l = 20 and v = 5, t
        // = 4, and with h = 0 and g = -9.81, vy = 19.62.
        float vy = (h / t) - 0.5f * g * t;

        dir.y = 0;
        dir.Normalize();
        dir = dir * v + Vector3.up * vy;
    }
    private void ComputDir_Line(Vector3 targetPot)
    {
        v = 10;
        
        Vector3 start = transform.position;
        dir = targetPot - start;
        dir.Normalize();

        dir = dir * v;

    }

    private void OnCollisionEnter(Collision collision)
    {
        attacked = true;
        eC.HandleRemoteAttack(collision.transform);
    }

    public void IDestory()
    {
        // Unity's overloaded null check is true for an object that has already been destroyed.
        if (this == null)
        {
            return;
        }

        if (gameObject != null)
            GameObject.DestroyImmediate(gameObject);
    }

    public void IReset()
    {
        gameObject.SetActiveRecursively(false);
        rigidbody.velocity = Vector3.zero;
        attacked = false;
        if (eC != null)
        {
            eC.ClearAttackRecords();
            eC = null;
        }
    }
}
