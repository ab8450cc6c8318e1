/*
 * Classifies scene objects by name, routes attacks and explosions to the IInteract components
 * involved, and turns interaction events into calls on the world controller's info panel. An
 * object kind is recognized by comparing a transform's own name with a constant, or through
 * M3DUtil.IsTheChildOfParent, and GetObjectType tries these kinds in a fixed order. Explosion
 * gathers colliders in a sphere, classifies each one and hands it back to the source IInteract,
 * which decides the effect, then plays the blast once. AttackComplexObject and AttackBarn use a
 * caller-owned list so one attack reaches each parent object only once. Handlers live in a static
 * table that Init rebuilds.
 */
using UnityEngine;
using System.Collections.Generic;

public class InteractHandlerMananger
{
    /// <summary>
    /// Object-name keys: IsSpecifiledObject and the Is* helpers compare these with scene object
    /// names, so each must equal the name in the scene exactly.
    /// </summary>
    public const string airCondition = "_air_conditioner";
    public const string board = "_board_01";
    public const string box = "";
    public const string dustbin = "";
    public const string fence_pipe = "";
    public const string ladder = "";
    public const string mattress = "Mattress";
    public const string plastic_box = "";
    public const string trash = "";
    public const string bomb = "_bomb_01";
    public const string bombBig = "_oilcan";
    public const string gas_bucket = "gas_station_b_mesh";
    public const string PipePass = "_fence_pipe";
    public const string People = "People";
    public const string Car = "Car";
    public const string Bull = "Bull";
    public const string LadderBox = "LadderBox";
    public const string turnJumper = "Turn_Jumper";
    public const string downPillarBox = "DownPillarBox";
    public const string upPillarBox = "UpPillarBox";
    public const string basketball = "_basketball";
	public const string bowling = "_bowling_ball";
    public const string FightBull = "FightBull";
    public const string Enemy = "Enemy";
    public const string Barn = "Barn";
    public const string Cannon = "Cannon";
    public const string GasStation = "_gas_station";
    public const string AI_ROOT_BONE = "Root_M";
    public const string Ejector = "Eject";

    /// <summary>
    /// World controller whose InfPanelManager receives every OnInteract report.
    /// </summary>
    private SimulatorWorldController sWC;
    /// <summary>
    /// Static, so it is shared by all manager instances; Init clears and refills it, so a later
    /// manager's Init replaces the handlers an earlier one registered.
    /// </summary>
    private static Dictionary<string, InteractHandler> handlers;

    public InteractHandlerMananger(SimulatorWorldController sWC) {
        this.sWC = sWC;
    }

	/// <summary>
	/// Scales damage by one percent times factor: damage 50 with factor 2 gives 50 * 0.01 * 2 = 1.
	/// </summary>
	public static float GetStrength(float damage,float factor){
		return damage * 0.01f * factor;
	}

    /// <summary>
    /// Asks every AI-tagged object named exactly People to check whether it is scared by the point
    /// SimulatorWorldController.instance.BPC.ActualPot; factor scales each person's scare radius.
    /// Objects with that name and tag are expected to carry a PeopleController.
    /// </summary>
    public static void TestPeopleScare(float factor) {
        GameObject[] objects = GameObject.FindGameObjectsWithTag("AI");

        for (int i = 0; i < objects.Length; i++)
        {
            if (objects[i].name == People)
            {
                objects[i].GetComponent<PeopleController>().CheckScare(SimulatorWorldController.instance.BPC.ActualPot, factor);
            }
        }
    }

    /// <summary>
    /// Sends every collider within raduis of the source's center to sourceInteract.AttackObject
    /// with its classified type, so the source decides how each target is affected, then plays the
    /// effect and camera shake once. Colliders of the source itself are passed on like any other,
    /// and an object with several colliders in range gets one AttackObject call per collider.
    /// </summary>
    public void Explosion(IInteract sourceInteract, Transform source, float raduis, float strength, float damage, ExplosionEffectType effectType)
    {

        // Centers the sphere on the collider's bounds when the source has one, so it sits on the
        // body rather than the pivot; without a collider it falls back to the transform position.
        Vector3 centerPos = source.collider == null ? source.transform.position : source.collider.bounds.center; 
        Collider[] colliders = Physics.OverlapSphere(centerPos, raduis);

        Transform target;
        for (int i = 0; i < colliders.Length; i++)
        {
            target = colliders[i].transform;
            MainInteractObjectType other = GetObjectType(target);
            sourceInteract.AttackObject(other, target, strength, damage);
        }

        ExplosionEffect(source.gameObject, effectType);
    }

    public void ExplosionEffect(GameObject parent, ExplosionEffectType type)
    {
        ExplosionEffect(parent, Vector3.zero, type);
    }

    /// <summary>
    /// On the worst performance configuration no effect or sound is spawned, but the camera shake
    /// still runs for every type, including NONE. The three bomb types differ only in prefab and
    /// share sound 103 at the parent's position.
    /// </summary>
    public void ExplosionEffect(GameObject parent, Vector3 span, ExplosionEffectType type) {

        if (!PerformanceUtil.IsWorstConfigure)
        {
            switch (type)
            {
                case ExplosionEffectType.NONE:
                    break;
                case ExplosionEffectType.BOMB:
                    M3DUtil.AddEffect(parent, ResourceMgr.Instance().bomb_Prefab, span);
                    SoundManager.Instance().PlaySound3D(103, parent.transform.position, 1);

                    break;
                case ExplosionEffectType.BigCLAMP_BOMB:
                    M3DUtil.AddEffect(parent, ResourceMgr.Instance().bigClamp_Bomb_Prefab, span);
                    SoundManager.Instance().PlaySound3D(103, parent.transform.position, 1);
                    break;
                case ExplosionEffectType.BEER_BOMB:
                    M3DUtil.AddEffect(parent, ResourceMgr.Instance().beer_Bomb_Prefab, span);
                    SoundManager.Instance().PlaySound3D(103, parent.transform.position, 1);
                    break;
            }
        }

        // Camera.mainCamera must carry a CameraSmoothFollow component, as GetComponent is used
        // here without a check.
        Camera.mainCamera.GetComponent<CameraSmoothFollow>().StartShockEffect();
    }

    /// <summary>
    /// Matches by name only: true when target has the source's name or M3DUtil.IsTheChildOfParent
    /// finds the source's name for it, so two objects sharing a name count as the same.
    /// </summary>
    private bool IsSelf(Transform source, Transform target) {
        return M3DUtil.IsTheChildOfParent(target, source.name) || target.name == source.name;
    }

    /// <summary>
    /// Single-target form of Explosion: classifies target and lets the source IInteract decide the
    /// effect, with no blast effect and no camera shake.
    /// </summary>
    public void Attack(IInteract sourceInteract, Transform source, Transform target, float strength, float damage)
    {
        MainInteractObjectType other = GetObjectType(target);
        sourceInteract.AttackObject(other, target, strength, damage);
    }

    /// <summary>
    /// Only targets whose GameObject passes M3DUtil.IsNoKimematicRigidbody go on. The hit child is
    /// resolved with M3DUtil.GetParentOfTheChild and interactName, and that parent is attacked at
    /// most once per onceAttackedObjects list, so an object hit on several colliders in one sweep
    /// is attacked once; the caller owns the list and decides how long it lasts. The parent must
    /// carry an IInteract. Returns the parent attacked, or null when skipped.
    /// </summary>
    public GameObject AttackComplexObject(string interactName, Transform source, Transform target, Vector3 dir, float strength, float damage, AttackEffect attackEffect, List<GameObject> onceAttackedObjects) {
        if (!M3DUtil.IsNoKimematicRigidbody(target.gameObject))
        {
            return null;
        }

        GameObject parent = M3DUtil.GetParentOfTheChild(target, interactName);
        if (!onceAttackedObjects.Contains(parent))
        {
            onceAttackedObjects.Add(parent);
            IInteract other = parent.GetComponent<IInteract>();
            other.OnAttacked(source, dir, strength, damage, attackEffect);

            return parent;
        }

        return null;
    }

	/// <summary>
	/// Same once-per-parent rule and return value as AttackComplexObject, but without the rigidbody
	/// check, so barn parts go on whatever their rigidbody state.
	/// </summary>
	public GameObject AttackBarn(string interactName, Transform source, Transform target, Vector3 dir,float strength,float damage,AttackEffect attackEffect,List<GameObject> onceAttackedObjects){
		
		GameObject parent = M3DUtil.GetParentOfTheChild (target, interactName);
		if (!onceAttackedObjects.Contains (parent)) {
			onceAttackedObjects.Add (parent);
			IInteract other = parent.GetComponent<IInteract> ();
			other.OnAttacked (source, dir, strength, damage,attackEffect);

			return parent;
		}
		
		return null;
	}


    /// <summary>
    /// Sets off a BombController on the target itself if there is one, and then still pushes the
    /// target as a plain object, so the explosion runs before the push.
    /// </summary>
    public void AttackBomb(Transform target, Vector3 dir,float strength) {
       
        BombController bCon = target.GetComponent<BombController>(); 
        if (bCon != null) {
            bCon.Explosion();
        }

        AttackSimpleObject(target, dir, strength);
    }

    /// <summary>
    /// Applies an impulse of 20 * strength along the normalized dir: strength 0.5 gives an impulse
    /// of 10. Null targets and targets without a rigidbody are left alone, and a zero dir stays
    /// zero after Normalize, so no force is added.
    /// </summary>
    public void AttackSimpleObject(Transform target, Vector3 dir, float strength) {
          if (target != null && target.rigidbody != null)
        {
            dir.Normalize();
            target.rigidbody.AddForce(dir * 20f * strength, ForceMode.Impulse);
        }

       
    }

    /// <summary>
    /// Tries the name checks in a fixed order and returns the first match, so an object that
    /// matches both People and Car counts as PEOPLE. Both bomb and bombBig map to BOMB, while
    /// gas_bucket gets GASBUCKET here even though IsBomb treats it as a bomb. Anything unmatched is
    /// OTHER.
    /// </summary>
    public static MainInteractObjectType GetObjectType(Transform target) {

        if (IsSpecifiledObject(target, People))
        {
            return MainInteractObjectType.PEOPLE;
        }
        else if (IsSpecifiledObject(target, Enemy))
        {
            return MainInteractObjectType.ENEMY;
        }
        else if (IsSpecifiledObject(target, InteractHandlerMananger.Bull))
        {
            return MainInteractObjectType.BULL;
        }
        else if (IsSpecifiledObject(target, FightBull))
        {
            return MainInteractObjectType.FIGHTBULL;
        }
        else if (IsSpecifiledObject(target, Car))
        {
            return MainInteractObjectType.CAR;
        }
        else if (IsSpecifiledObject(target, gas_bucket))
        {
            return MainInteractObjectType.GASBUCKET;
        }
        else if (IsSpecifiledObject(target, bomb))
        {
            return MainInteractObjectType.BOMB;
        }
        else if (IsSpecifiledObject(target, bombBig))
        {
            return MainInteractObjectType.BOMB;
        }
        else if (IsSpecifiledObject(target, Barn))
        {
            return MainInteractObjectType.BARN;
        }

        return MainInteractObjectType.OTHER;
    }

    /// <summary>
    /// Forwards with an empty inf, so the BOWLINGSOCRE and FIGHT banners then show only their fixed
    /// text.
    /// </summary>
    public void OnInteract(string targetObject, InteractAction ia)
    {
        OnInteract(targetObject, ia, string.Empty);
    }

    /// <summary>
    /// Reports an interaction to the info panel after folding FightBull into Bull, so both are
    /// reported as Bull. COLLIDE, ATTACK and TONGUE only call HandleInteract; most other scoring
    /// actions call HandleInteract and then show a banner. OVERTHEWALL, BOWLINGSOCRE, FIGHT,
    /// NEWDAY, COMPLETED_TASK, MISSION_COMPLETED, SURVIVAL and RESET_POSITION only show text. Any
    /// action without a case does nothing.
    /// </summary>
    public void OnInteract(string targetObject, InteractAction ia, string inf) {
        if (targetObject == FightBull) {
            targetObject = Bull;
        }

        switch (ia)
        {
            case InteractAction.COLLIDE:
                
                sWC.InfPanelManager.HandleInteract(InteractAction.COLLIDE, targetObject);
            
                break;
            case InteractAction.ATTACK:

                sWC.InfPanelManager.HandleInteract(InteractAction.ATTACK, targetObject);
            
                break;
            case InteractAction.TONGUE:

                sWC.InfPanelManager.HandleInteract(InteractAction.TONGUE, targetObject);
                
                break;
            case InteractAction.JUMPOVER:

                // Both branches report the jump; only the turnJumper target adds a banner.
                if(targetObject == turnJumper){
                    sWC.InfPanelManager.HandleInteract(InteractAction.JUMPOVER, targetObject);
                    sWC.InfPanelManager.ShowSpecialName("JUMP OVER ROTARY DISK", true);
                }else{
                    sWC.InfPanelManager.HandleInteract(InteractAction.JUMPOVER, targetObject);
                }

                break;
            case InteractAction.JUMPON:

                sWC.InfPanelManager.HandleInteract(InteractAction.JUMPON, targetObject);

                // Any JUMPON target other than airCondition gets the mattress banner.
                if (targetObject == airCondition)
                {
                    sWC.InfPanelManager.ShowSpecialName("JUMP ON AIRCONDITION", true);
                }
                else {
                    sWC.InfPanelManager.ShowSpecialName("JUMP ON MATTRESS", true);
                }

                break;
            case InteractAction.TREADMILL:

                sWC.InfPanelManager.HandleInteract(InteractAction.TREADMILL, targetObject);
                sWC.InfPanelManager.ShowSpecialName("STEP ON TREADMILL", true);
               
                break;
			case InteractAction.ACCESS:
			          
			          sWC.InfPanelManager.HandleInteract(InteractAction.ACCESS, targetObject);
			          sWC.InfPanelManager.ShowSpecialName("ACCESS PASS", true);
			          
			          break;
            case InteractAction.SHOTSUCCESS:

                sWC.InfPanelManager.HandleInteract(InteractAction.SHOTSUCCESS, targetObject);
                sWC.InfPanelManager.ShowSpecialName("SHOTTING SUCCESS", false);

                break;

            case InteractAction.OVERTHEWALL:

                sWC.InfPanelManager.ShowSpecialName("SUCCESS OVER THE WALL", false);

                break;

            case InteractAction.BOWLINGSOCRE:

                // inf is appended with no separator, so the caller supplies any leading space: inf
                // " 300" shows "BOWLING SCORE 300".
                sWC.InfPanelManager.ShowSpecialName("BOWLING SCORE" + inf, false);

                break;
            case InteractAction.FIGHT:

                sWC.InfPanelManager.ShowSpecialName("FIGHT" + inf, false);

                break;
            case InteractAction.NEWDAY:

                // NEWDAY, MISSION_COMPLETED and SURVIVAL use ShowSpecialNameImmediately; every
                // other banner goes through ShowSpecialName.
                sWC.InfPanelManager.ShowSpecialNameImmediately("NEW DAY", false);

                break;
            case InteractAction.COMPLETED_TASK:

                sWC.InfPanelManager.ShowSpecialName("TASK COMPLETED", false);

                break;

            case InteractAction.MISSION_COMPLETED:

                sWC.InfPanelManager.ShowSpecialNameImmediately("MISSION COMPLETED", false);

                break;
            case InteractAction.SURVIVAL:

                sWC.InfPanelManager.ShowSpecialNameImmediately("SURVIVAL", false);

                break;

            case InteractAction.RESET_POSITION:

                sWC.InfPanelManager.ShowSpecialName("RESET POSITION", false);

                break;

            case InteractAction.BOMB_BLAST:

                sWC.InfPanelManager.HandleInteract(InteractAction.BOMB_BLAST, targetObject);
                sWC.InfPanelManager.ShowSpecialName("BOMB BLAST", true);
                break;

            case InteractAction.CAR_CRASH:

                sWC.InfPanelManager.HandleInteract(InteractAction.CAR_CRASH, targetObject);
                sWC.InfPanelManager.ShowSpecialName("CAR CRASH", true);
                break;

            case InteractAction.CANNON_LAUNCH:

                sWC.InfPanelManager.HandleInteract(InteractAction.CANNON_LAUNCH, targetObject);
                sWC.InfPanelManager.ShowSpecialName("CANNON LAUNCH", true);
                break;

            case InteractAction.HIT_CONVEYOR:

                sWC.InfPanelManager.HandleInteract(InteractAction.HIT_CONVEYOR, targetObject);
                sWC.InfPanelManager.ShowSpecialName("HIT CONVEYOR", true);
                break;

            case InteractAction.TREBUCHET_PROJECTILE:

                sWC.InfPanelManager.HandleInteract(InteractAction.TREBUCHET_PROJECTILE, targetObject);
                sWC.InfPanelManager.ShowSpecialName("TREBUCHET PROJECTILE", true);
                break;

            case InteractAction.ROCKET_RIDE:

                sWC.InfPanelManager.HandleInteract(InteractAction.ROCKET_RIDE, targetObject);
                sWC.InfPanelManager.ShowSpecialName("ROCKET RIDE", true);
                break;
        }
    }


    /// <summary>
    /// Creates the shared table on first use, then clears it and registers just one handler, the
    /// air-conditioner handler, under its name with id 0 and a reference back to this manager.
    /// Calling Init again discards the earlier handler instances.
    /// </summary>
    public void Init() {
        if (handlers == null) {
            handlers = new Dictionary<string, InteractHandler>();
        }

        handlers.Clear();

        handlers.Add(InteractHandlerMananger.airCondition, new AirConditionHandler(InteractHandlerMananger.airCondition, 0, this));
    }

    /// <summary>
    /// True only for the exact pipe-pass name; unlike IsSpecifiledObject it does not check parents.
    /// </summary>
    public static bool IsPass(string name) {
        if (name == PipePass) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Spring objects are the mattress and air-conditioner names, compared exactly with no parent
    /// check.
    /// </summary>
    public static bool IsSpringGameOjbect(string name) {
        if (InteractHandlerMananger.mattress == name || name == InteractHandlerMananger.airCondition) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only bomb and gas_bucket count here; bombBig does not, though GetObjectType maps it to BOMB.
    /// </summary>
    public static bool IsBomb(string name) {
        if (name == InteractHandlerMananger.bomb || name == InteractHandlerMananger.gas_bucket) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// True when M3DUtil.IsTheChildOfParent matches tf against People; unlike IsSpecifiledObject,
    /// tf's own name is not compared.
    /// </summary>
    public static bool IsIngroeJumpOver(Transform tf) {
        if (M3DUtil.IsTheChildOfParent(tf, InteractHandlerMananger.People)) {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Compares the transform's own name only, so a child of a Car does not count, unlike the CAR
    /// check in GetObjectType.
    /// </summary>
    public static bool IsCar(Transform tf) {
        return tf.name == InteractHandlerMananger.Car;
    }

    /// <summary>
    /// Shared name test: true when tf has objectName itself or M3DUtil.IsTheChildOfParent matches
    /// it; tf.transform is tf itself.
    /// </summary>
    public static bool IsSpecifiledObject(Transform tf, string objectName)
    {
        return M3DUtil.IsTheChildOfParent(tf.transform, objectName) || tf.name == objectName;
    }

    /// <summary>
    /// The non-short-circuit | evaluates all three checks every time; the result equals that of ||.
    /// </summary>
    public static bool IsSoftBody(Transform tf) {
        return IsSpecifiledObject(tf, People) | IsSpecifiledObject(tf, FightBull) | IsSpecifiledObject(tf, Enemy);
    }
}
