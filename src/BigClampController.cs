/*
 * A grab weapon for the bull. Attack picks the closest non-kinematic rigidbody within 10 units
 * that passes a 120 view check and does not belong to "Bull", then runs a timed state machine:
 * grab, grab up, grab down, grab reset, empty. Update advances the stage timers, keeps the grab
 * hand on the target and turns a tween into a vertical target velocity. FixedUpdate applies that
 * velocity during the up and down stages. Once the target is no longer held, a sharp drop in its
 * speed triggers one explosion per grab. The state, the target and the tween are shared between
 * the frame and physics loops.
 */
using UnityEngine;
using System.Collections.Generic;

public class BigClampController : WeaponController
{
    public Animation pAnimation;
    public Animation handAnimation;
    public GameObject grabHand;
    public GameObject showHand;

    private const int STATE_EMPTY = -1;
    private const int STATE_GRAB = 0;
    private const int STATE_GRABUP = 1;
    private const int STATE_GRABDOWN = 2;
    private const int STATE_GRABRESET = 3;

    private string grab = "grab";
    private string grab_up = "grab_up";
    private string grab_down = "grab_down";
    private string grab_reset = "grab_reset";

    /// <summary>
    /// After InitAnimationTime these four fields hold the configured stage durations in seconds,
    /// not the clip lengths.
    /// </summary>
    private float grabAnimationLength;
    private float grab_upAnimationLength;
    private float grab_downAnimationLength;
    private float grab_resetAnimatinLength;
    /// <summary>
    /// The durations should be positive. A value of 0 makes the clip speed infinite.
    /// </summary>
    public float grab_Duration = 1.5f;
    public float grab_Up_Duration = 1.5f;
    public float grab_Down_Duration = 1.5f;
    public float grab_Reset_Duration = 0.2f;

    private Vector3 old_Vec = Vector3.zero;
    private Rigidbody targetRigidbody;
    private float time;
    private const float attackDst = 10;

    private MainInteractObjectType type;

    private GameObject targetHandleGO;


    private float grab_Down_Time;
    public TweenValue tweenValue;
    /// <summary>
    /// These bodies were switched to continuous collision during grab down. They stay listed until
    /// they slow down.
    /// </summary>
    private List<Rigidbody> targetRigidbodyRecords = new List<Rigidbody>();

    public float onTargetVelocityY = 10;
    /// <summary>
    /// Only y is ever written, so x and z stay zero. FixedUpdate therefore cancels horizontal
    /// motion while it applies force.
    /// </summary>
    private Vector3 onTargetvelocity = Vector3.zero;
    private Vector3 changeVelocity = Vector3.zero;

    private int state = STATE_EMPTY;

    Vector3 dir;
    float factor;
    bool explosioned;

    void InitAnimationTime()
    {
        // The clip speed is set to length / duration, so each clip finishes in its configured
        // time. For example, a 3 s clip with grab_Duration 1.5 plays at speed 2.
        grabAnimationLength = handAnimation[grab].length;
        handAnimation[grab].speed = grabAnimationLength / grab_Duration;
        // The field is overwritten with the duration so the stage timers compare against seconds
        // actually played.
        grabAnimationLength = grab_Duration;

        grab_upAnimationLength = handAnimation[grab_up].length;
        handAnimation[grab_up].speed = grab_upAnimationLength / grab_Up_Duration;
        grab_upAnimationLength = grab_Up_Duration;

        grab_downAnimationLength = handAnimation[grab_down].length;
        handAnimation[grab_down].speed = grab_downAnimationLength / grab_Down_Duration;
        grab_downAnimationLength = grab_Down_Duration;

        grab_resetAnimatinLength = handAnimation[grab_reset].length;
        handAnimation[grab_reset].speed = grab_resetAnimatinLength / grab_Reset_Duration;
        grab_resetAnimatinLength = grab_Reset_Duration;
    }
    // Use this for initialization
    void Start()
    {
        InitAnimationTime();
    }

    void Update_Explosion()
    {
        if (targetRigidbody != null)
        {
            if (state != STATE_GRAB
                    && state != STATE_GRABUP
                    && state != STATE_GRABDOWN)
            {
                // An explosion fires when the squared speed falls by more than 100 in one frame.
                // For example, going from 15 to 10 m/s drops it from 225 to 100, a fall of 125, so
                // Exp runs.
                if (targetRigidbody.velocity.sqrMagnitude - old_Vec.sqrMagnitude < -100)
                {
                    Exp();
                }
            }
            // The velocity is recorded every frame, even during held stages, so the first frame
            // after release compares against fresh data.
            old_Vec = targetRigidbody.velocity;
        }
    }

    // Update is called once per frame
    void Update()
    {
        // The explosion check and the collision-mode cleanup run even when no grab is active.
        Update_Explosion();

        UpdateRecords();

        if (!IsGrabing())
            return;

        switch (state)
        {
            case STATE_GRAB:
                Grab_Excute();
                break;
            case STATE_GRABUP:
                GrabUp_Excute();
                break;
            case STATE_GRABDOWN:
                GrabDown_Excute();
                break;
            case STATE_GRABRESET:
                GrabReset_Excute();
                break;
        }

        // This runs after the stage step, so a tween restarted this frame is already reflected in
        // the velocity FixedUpdate uses.
        UpdateVelocity();
    }

    void ShowHands(bool showGrabHand)
    {
        showHand.SetActiveRecursively(!showGrabHand);
        grabHand.SetActiveRecursively(showGrabHand);
    }

    public override void Equip(GameObject source)
    {
        // Any source not named "Bull" is ignored and the weapon stays as it is.
        if (source.name == "Bull")
        {
            BullPlayerController bc = source.GetComponent<BullPlayerController>();

            this.transform.parent = bc.RagdollRigidbody.transform;
            this.transform.localPosition = new Vector3(-0.6600418f, 1.095457f, 0);
            this.transform.localRotation = Quaternion.Euler(0, 270f, 180);

            gameObject.SetActiveRecursively(true);

            damage = Weapon.GetWeaponData(WeaponType.BIG_CLAMP).m_ATK;

            ShowHands(false);

        }
    }

    public override void UnEquip(GameObject source)
    {
        gameObject.SetActiveRecursively(false);
    }

    public override bool Attack(GameObject source, GameObject target)
    {
        // While any stage is active, new attacks are refused and return false.
        if (IsGrabing())
            return false;

        if (!FindTarget())
            return false;

        damage = Weapon.GetWeaponData(WeaponType.BIG_CLAMP).m_ATK;

        OnGrab();

        SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(24);

        return true;
    }

    public override bool Reload(GameObject source)
    {
        return false;
    }

    void UpdateRecords()
    {
        Rigidbody rg;
        for (int i = 0; i < targetRigidbodyRecords.Count; i++)
        {
            rg = targetRigidbodyRecords[i];
            if (rg != null)
            {
                if (rg.velocity.sqrMagnitude < 1)
                {
                    SetCollsionContinus(rg, false);
                    // The list is cleaned only in this loop. Without the decrement, the element
                    // shifted into slot i would be skipped. Null entries are left in place.
                    targetRigidbodyRecords.Remove(rg);
                    i--;
                }
            }
        }
    }
    void SetCollsionContinus(Rigidbody rg, bool isContinus)
    {
        rg.collisionDetectionMode = isContinus ? CollisionDetectionMode.Continuous : CollisionDetectionMode.Discrete;
    }

    bool FindTarget()
    {
        // The target is cleared first, so a failed search leaves it null and Attack returns false.
        targetRigidbody = null;
        Vector3 pos = this.transform.position;
        Collider[] cols = Physics.OverlapSphere(pos, attackDst);
        float dst = float.PositiveInfinity;
        for (int i = 0; i < cols.Length; i++)
        {
            if (M3DUtil.IsNoKimematicRigidbody(cols[i].gameObject)&&
                !InteractHandlerMananger.IsSpecifiledObject(cols[i].transform,"Bull"))
            {
                Vector3 dir = cols[i].transform.position - pos;

                if (M3DUtil.IsInViewFeild(this.transform.forward, dir, 120))
                {
                    // Squared distances are enough to pick the nearest candidate and avoid a
                    // square root.
                    float tdst = (pos - cols[i].transform.position).sqrMagnitude;

                    if (tdst < dst)
                    {
                        dst = tdst;
                        targetRigidbody = cols[i].rigidbody;
                    }
                }
            }
        }

        return targetRigidbody != null;
    }

    bool IsGrabing()
    {
        return state != STATE_EMPTY;
    }

    void OnGrab()
    {
        // The state is set before any setup, so IsGrabing is already true for the rest of this
        // frame.
        state = STATE_GRAB;

        Grab_Eneter();

        StartGrab();

        type = InteractHandlerMananger.GetObjectType(targetRigidbody.transform);

        targetHandleGO = null;

        // Only character types get a handle object, found as the ancestor with the matching name.
        // Cars and every other type keep the collider's rigidbody as the target.
        switch (type)
        {
            case MainInteractObjectType.PEOPLE:
                targetHandleGO = M3DUtil.GetParentOfTheChild(targetRigidbody.transform, "People");
                break;
            case MainInteractObjectType.ENEMY:
                targetHandleGO = M3DUtil.GetParentOfTheChild(targetRigidbody.transform, "Enemy");
                break;
            case MainInteractObjectType.FIGHTBULL:
                targetHandleGO = M3DUtil.GetParentOfTheChild(targetRigidbody.transform, "FightBull");
                break;
            case MainInteractObjectType.CAR:
                targetHandleGO = null;
                break;


        }

		// The grab hand takes this weapon's rotation and is then detached, so it can follow the
		// target in world space.
		grabHand.transform.parent = this.transform;
		grabHand.transform.localRotation = Quaternion.identity;
        grabHand.transform.parent = null;
    }

    void Grab_Eneter()
    {
        time = 0;
        handAnimation.CrossFade(grab, 0);
    }

    void Grab_Excute()
    {
        // The time check comes before the increment, so on a switch frame the new stage's timer
        // starts at one frame's deltaTime.
        if (time >= grabAnimationLength)
        {
            OnGrabUp();
        }
        time += Time.deltaTime;
        UpdatePosition();
    }

    void OnGrabUp()
    {
        state = STATE_GRABUP;
        GrabUp_Enter();

        // The tween runs from 1 to 0.2 over grabAnimationLength seconds. With onTargetVelocityY =
        // 10, the target is pushed up at 10 m/s, easing to 2.
        RestartTweenValue(grabAnimationLength, 1f, 0.2f);
    }

    void GrabUp_Enter()
    {
        time = 0;
        handAnimation.CrossFade(grab_up, 0);

        if (targetHandleGO != null)
        {
            IInteract inter = targetHandleGO.GetComponent<IInteract>();

            if (inter != null)
            {
                // From here on, hand placement, forces and the explosion all use the body returned
                // by OnGrabed.
                targetRigidbody = inter.OnGrabed();
            }

        }
    }

    void GrabUp_Excute()
    {
        if (time >= grab_upAnimationLength)
        {
            OnGrabDown();
        }

        time += Time.deltaTime;

        UpdatePosition();
    }

    void OnGrabDown()
    {
        state = STATE_GRABDOWN;

        GrabDown_Enter();

        // The factor goes from -0.5 to -1, so with the default 10 the target is driven down at 5
        // rising to 10 m/s.
        RestartTweenValue(grab_downAnimationLength, -0.5f, -1);

    }

    void GrabDown_Enter()
    {
        grab_Down_Time = 0;
        time = 0;
        handAnimation.CrossFade(grab_down, 0);

        // Continuous detection is switched on for the fast downward move. The record lets
        // UpdateRecords restore discrete mode once the body's speed drops below 1.
        SetCollsionContinus(targetRigidbody, true);

        targetRigidbodyRecords.Add(targetRigidbody);
    }

    void GrabDown_Excute()
    {
        if (time >= grab_downAnimationLength)
        {
            // Entering reset stops the forces in FixedUpdate and lets Update_Explosion start
            // watching the target's speed.
            OnGrabReset();
            GrabDown_Exit();
        }

        time += Time.deltaTime;
        UpdatePosition();
    }

    void GrabDown_Exit()
    {
    }

    void OnGrabReset()
    {
        state = STATE_GRABRESET;
        GrabReset_Enter();

    }

    void GrabReset_Enter()
    {
        time = 0;
        handAnimation.CrossFade(grab_reset, 0);
    }

    void GrabReset_Excute()
    {
        if (time >= grab_resetAnimatinLength)
        {
            EndGrab();
        }
        time += Time.deltaTime;

        Update_ResetHandPosition();
    }

    void StartGrab()
    {
        ShowHands(true);
        pAnimation.Stop();
        // This reset allows exactly one explosion for each grab.
        explosioned = false;
    }

    void EndGrab()
    {
        // Returning to empty makes IsGrabing false, so Attack can start a new grab.
        state = STATE_EMPTY;

        ShowHands(false);
        pAnimation.Play();
    }

    void UpdatePosition()
    {
        grabHand.transform.position = targetRigidbody.position;
    }

    void Update_ResetHandPosition()
    {
        // Each frame the hand moves only 0.1 × deltaTime of the remaining distance, about 0.16% at
        // 0.016 s. Most of the return happens when grabHand is hidden.
        grabHand.transform.position = Vector3.Lerp(grabHand.transform.position, this.transform.position, Time.deltaTime * 0.1f);

    }

    void FixedUpdate()
    {
        if (!IsGrabing())
            return;

        // The grab and reset stages apply no force. The target only follows its own physics then.
        switch (state)
        {
            case STATE_GRAB:
                break;
            case STATE_GRABUP:
                GrabUp_AddFroce();
                break;
            case STATE_GRABDOWN:
                GrabDown_Addfroce();
                break;
        }

    }

    void RestartTweenValue(float duration, float f, float t)
    {
        tweenValue.enabled = true;

        tweenValue.from = f;
        tweenValue.to = t;
        tweenValue.duration = duration;

        // Rewinding before PlayForward makes every stage start from its from value.
        tweenValue.ResetToBeginning();
        tweenValue.PlayForward();


    }

    void UpdateVelocity()
    {
        onTargetvelocity.y = onTargetVelocityY * tweenValue.value;
    }

    void GrabUp_AddFroce()
    {
        // Applying target minus current as a VelocityChange sets the velocity exactly, whatever
        // the mass. For example, (3, -1, 0) toward (0, 10, 0) adds (-3, 11, 0).
        changeVelocity = onTargetvelocity - targetRigidbody.velocity;
        targetRigidbody.AddForce(changeVelocity, ForceMode.VelocityChange);

    }

    void GrabDown_Addfroce()
    {
        changeVelocity = onTargetvelocity - targetRigidbody.velocity;
        targetRigidbody.AddForce(changeVelocity, ForceMode.VelocityChange);
    }

    public float strength = 0.5f;
    public float radius = 5;
    private List<GameObject> onceAttackedObjects = new List<GameObject>();
    public void Exp()
    {
        if (explosioned)
            return;

        // The hit list is cleared on both sides so it covers only this explosion.
        onceAttackedObjects.Clear();
        SimulatorWorldController.instance.IHM.Explosion(this, targetRigidbody.transform, radius, strength, damage, ExplosionEffectType.BigCLAMP_BOMB);
        onceAttackedObjects.Clear();
        explosioned = true;

    }

    public override void AttackObject(MainInteractObjectType objectType, Transform target, float strength, float damage)
    {
        // This direction points from the grabbed body toward the hit object's bounds centre and
        // sets the push direction.
        dir = target.collider.bounds.center - targetRigidbody.transform.position;

        // Clamp gets 0 as the value and 1 - d/radius as the lower bound. The result is 1 -
        // d/radius when that is positive, else 0. With radius 5: d = 2 gives 0.6, and d = 6 gives
        // 0.
        factor = Mathf.Clamp(0, 1 - (dir.magnitude / radius), 1);

        dir.Normalize();

        // This scales the strength parameter, not the strength field.
        strength *= factor;


        switch (objectType)
        {
            case MainInteractObjectType.PEOPLE:
                SimulatorWorldController.instance.IHM.AttackComplexObject("People", this.transform, target, dir, strength, damage, AttackEffect.BOMB_UP, onceAttackedObjects);
                break;
            case MainInteractObjectType.ENEMY:
                SimulatorWorldController.instance.IHM.AttackComplexObject("Enemy", this.transform, target, dir, strength, damage, AttackEffect.BOMB_UP, onceAttackedObjects);
                break;
            // The bull is skipped. Types not listed are ignored.
            case MainInteractObjectType.BULL:
                break;
            case MainInteractObjectType.FIGHTBULL:
                SimulatorWorldController.instance.IHM.AttackComplexObject("FightBull", this.transform, target, dir, strength, damage, AttackEffect.BOMB_UP, onceAttackedObjects);
                break;
            case MainInteractObjectType.CAR:
                SimulatorWorldController.instance.IHM.AttackBomb(target, dir, strength); break;
            case MainInteractObjectType.GASBUCKET:
                SimulatorWorldController.instance.IHM.AttackBomb(target, dir, strength); break;
            case MainInteractObjectType.BOMB:
                SimulatorWorldController.instance.IHM.AttackBomb(target, dir, strength); break;
            case MainInteractObjectType.OTHER:
                SimulatorWorldController.instance.IHM.AttackSimpleObject(target, dir, strength);
                break;

        }
    }
}
