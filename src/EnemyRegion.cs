/*
 * Tracks the enemies registered to a zone and whether the bull player stands inside its box on the
 * XZ plane. Each frame it compares current containment with the stored state and activates every
 * registered enemy on entry. Enemies register in Init and on revive, and non-boss, non-barn
 * enemies unregister on death. EnemyController.IsTargetInRegion reads IsPlayerInRegion.
 */
using UnityEngine;
using System.Collections.Generic;
public class EnemyRegion : MonoBehaviour {
    public PatrolRoute patrolRoute;
    public BoxCollider boxCollider;
    public Transform enemysTf;
    private bool isPlayerInRegion=false;
    /// <summary>
    /// AddEnemy's Contains check keeps this list free of duplicates.
    /// </summary>
    List<EnemyController> enemyControllers = new List<EnemyController>();

    public void AddEnemy(EnemyController eC) {
        if (!enemyControllers.Contains(eC)) {
            enemyControllers.Add(eC);
        }
    }

    public void RemoveEnemy(EnemyController eC) {
        enemyControllers.Remove(eC);
    }

    public void Refresh() {
       
    }

    public bool IsPlayerInRegion {
        get { return isPlayerInRegion; }
    }

	//Player Enter & Exit
	public void PlayerEnter(){
        isPlayerInRegion = true;
		if(enemyControllers==null) return;
		//active
        for (int i = 0; i < enemyControllers.Count; i++)
        {
            enemyControllers[i].Active();
        }
	}
	
	public void PlayerExit(){
        isPlayerInRegion = false;
	}
	
	void Start () {
	}
	
	void Update () {
        CheckPlayerInState();
	}

    /// <summary>
    /// PlayerEnter fires only on an outside-to-inside change, so enemies are activated once per
    /// entry. The check is skipped while BPC is null.
    /// </summary>
    private void CheckPlayerInState() {
        BullPlayerController bpc=SimulatorWorldController.instance.BPC;
        if (bpc == null) {
            return;
        }
        bool isInRegion=boxCollider.IsInBoxColliderBounds_XZ(bpc.ActualCenter);
        if (isInRegion && !this.isPlayerInRegion) {
            PlayerEnter();
        }
        else if (!isInRegion && this.isPlayerInRegion) {
            PlayerExit();
        }
        this.isPlayerInRegion = isInRegion;
    }

    public void ClearEnemys() {
        this.enemyControllers.Clear();
    }
	
}// End od class
