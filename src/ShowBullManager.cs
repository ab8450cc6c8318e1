/*
 * Drives a turntable of three bull models. The root turns around its local up axis while each
 * model gets the opposite turn, so the models orbit but keep their own world facing. Slots sit 120
 * degrees apart, and the chosen index is saved in GameData's depot data as lastSelectedBullId.
 * Dragging rotates freely, ComputeTargetId picks the slot nearest the current angle, and
 * OnNext/OnPre pick a neighbour. StartMoveAnimation then tweens toward that slot, Update applies
 * the tween value while the move flag is set, and EndMoveAnimation clears the flag and saves the
 * selection. Drags, steps and located events are ignored while IsValidate is false.
 */
using UnityEngine;

public class ShowBullManager : MonoBehaviour
{
    static ShowBullManager g_Instance;

    public Transform tf_Bull0;
    public Transform tf_Bull1;
    public Transform tf_Bull2;
	public TweenValue tweenValue;
    private bool isValidate = false;
	
    public GameObject go_Bull1;
    public GameObject go_Bull2;
    private bool isMoveAnimation;

    private int targetId;

    private Vector3 curEulerVec;
    private Vector3 eulerVec = Vector3.zero;

    public static ShowBullManager Instance()
    {
        return g_Instance;
    }

    /// <summary>
    /// On the lowest performance setting, the two extra models are detached, destroyed and nulled,
    /// and unused assets are unloaded. Otherwise both models are activated.
    /// </summary>
    private void
    SetShowBull ()
    {
        if (PerformanceUtil.IsWorstConfigure) {
            go_Bull1.transform.parent = null;
            go_Bull2.transform.parent = null;
            Destroy (go_Bull1);
            Destroy (go_Bull2);

            go_Bull1 = null;
            go_Bull2 = null;
            Resources.UnloadUnusedAssets ();
        } else {
            go_Bull1.SetActiveRecursively (true);
            go_Bull2.SetActiveRecursively (true);
        }
    }

    public bool IsValidate
    {
        get { return isValidate; }
        set { isValidate = value; }
    }

    void Awake()
    {
        // Instance returns null until this Awake has run.
        g_Instance = this;

        SetShowBull();
       
    }
    void Start()
    {
        Init();
    }
    void Update()
    {
        if (isMoveAnimation)
        {
            UpdateMoveing();
        }
    }

    public void OnDrage(float deltaY)
    {
        if (!isValidate)
            return;
        // The drag delta is treated as degrees and converted to radians because RotateAroundLocal
        // takes radians.
        Rotate(Mathf.Deg2Rad * deltaY);
    }

    private void OnLocated()
    {
        if (!isValidate)
            return;
        // Slots 0, 1 and 2 map to 0, 120 and 240 degrees.
        float bulY = targetId * 120f;
        SetRotation(bulY);
        GameData.Instance().depotData.lastSelectedBullId = targetId;
        DebuggerUtil.Log(" targetId=" + targetId);
        MenuPanelManager.Instance().UpdateUI_BullPrice();
    }

    public void Init()
    {
        float bulY = GameData.Instance().depotData.lastSelectedBullId * 120f;
        SetRotation (bulY);
    }

    public void OnNext()
    {
        if (!isValidate)
            return;

        // Adding 3 before subtracting keeps the operand non-negative: from id 0 this gives (0 + 2)
        // % 3 = 2.
        targetId = (GameData.Instance().depotData.lastSelectedBullId + 3 - 1)%3 ;
        StartMoveAnimation();
    }
    public void OnPre()
    {
        if (!isValidate)
            return;
        targetId = (GameData.Instance().depotData.lastSelectedBullId + 1) % 3 ;
        StartMoveAnimation();
    }

    private void
    UpdateMoveing ()
    {
        SetRotation (tweenValue.value);
    }

    public void StartMoveAnimation()
    {
        if (!isValidate)
            return;
        isMoveAnimation = true;
        tweenValue.from = transform.localEulerAngles.y;
        tweenValue.to = targetId*120;
        // Takes the short way round. From 300 to 0 the gap is 300, so to becomes 360 and the tween
        // covers 60 degrees. From 0 to 240, from becomes 360 and the tween goes down 120 degrees.
        if (Mathf.Abs(tweenValue.from - tweenValue.to) > 120)
        {
            if (tweenValue.from < tweenValue.to)
            {
                tweenValue.from += 360f;
            }
            else
            {
                tweenValue.to += 360f;
            }
        }

        tweenValue.ResetToBeginning();
        tweenValue.PlayForward();
        DebuggerUtil.Log(" from=" + tweenValue.from + " to=" + tweenValue.to);
    }
    public void EndMoveAnimation()
    {
        isMoveAnimation = false;
		OnLocated();
    }
    public void StopMoveAnimation()
    {
        isMoveAnimation = false;
    }
	
	public void ComputeTargetId ()
	{
		float y = transform.localEulerAngles.y;
		
		// Above 300 or below 60 is slot 0, and 60 through 180 inclusive is slot 1. Anything above
		// 180 up to 300 is slot 2, which centres each range on its slot angle.
		if (y > 300 || y < 60) {
			targetId = 0;
			return;
		}
		if (y >= 60 && y <= 180) {
			targetId = 1;
			return;
		}
		targetId = 2;
		return;
	}

    /// <summary>
    /// Sets absolute angles, whereas Rotate adds increments. The models always get the negated
    /// angle of the root.
    /// </summary>
    void SetRotation(float y)
    {
        eulerVec.y = y;
        transform.localRotation = Quaternion.Euler(eulerVec);

        eulerVec.y = -y;
        tf_Bull0.transform.localRotation = Quaternion.Euler(eulerVec);
        tf_Bull1.transform.localRotation = Quaternion.Euler(eulerVec);
        tf_Bull2.transform.localRotation = Quaternion.Euler(eulerVec);
    }
    void Rotate(float angle)
    {
        transform.RotateAroundLocal(Vector3.up, angle);

        tf_Bull0.RotateAroundLocal(Vector3.up, -angle);
        tf_Bull1.RotateAroundLocal(Vector3.up, -angle);
        tf_Bull2.RotateAroundLocal(Vector3.up, -angle);
    }
}
