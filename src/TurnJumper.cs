/*
 * Detects the bull jumping over a turning pair of pillars. Each frame, CheckJumpOver tests whether
 * the bull's center lies in this object's collider bounds. While it does, it rebuilds a plane
 * through the bull's center with the down pillar's forward as normal. For each pillar lower than
 * checkPotY, it compares which side of that plane the pillar's center is on with the side seen
 * before. A change of side counts as a jump and calls JumpOver, which scores only when the bull is
 * not ragdolled; leaving the bounds clears both remembered sides.
 */
using UnityEngine;

public class TurnJumper : MonoBehaviour {
    public GameObject downPillar;
    public GameObject upPillar;

    /// <summary>
    /// 柱子检查的高度
    /// </summary>
    float checkPotY;

    /// <summary>
    /// 平面的法线向量
    /// </summary>
    Vector3 planeN;

    /// <summary>
    /// 平面的距离
    /// </summary>
    float planeD;

    /// <summary>
    /// 下面柱子所在的位置
    /// </summary>
    OnPlaneState downPillarOnPlaneState;

    /// <summary>
    /// 上面柱子所在的位置
    /// </summary>
    OnPlaneState upPillarOnPlaneState;

    /// <summary>
    /// 牛进入翻转区域
    /// </summary>
    bool isBullEnter;

    /// <summary>
    /// 下面柱子中心
    /// </summary>
    /// <value></value>
    Vector3 downPillarCenter
    {
        get
        {
            return downPillar.collider.bounds.center;
        }
    }

    /// <summary>
    /// 上面柱子中心
    /// </summary>
    /// <value></value>
    Vector3 upPillarCenter
    {
        get
        {
            return upPillar.collider.bounds.center;
        }
    }

    void Init()
    {
        // The threshold comes from the down pillar's height at Start. Both pillars are checked
        // only while their centers are below that starting height plus 0.5.
        checkPotY = downPillarCenter.y + 0.5f;  //检查柱子完成跳跃的高度

        // The normal is read once, so it stays fixed even if the pillar turns later.
        planeN = downPillar.transform.forward;  //翻转区域的平面，使用柱子的朝向作为法线向量
    }

    void Awake()
    {

    }

    // Use this for initialization
    void Start()
    {
        Init();
    }

    // Update is called once per frame
    void Update()
    {
        CheckJumpOver();
    }

    /// <summary>
    /// 检查跳跃是否完成
    /// </summary>
    void CheckJumpOver()
    {


        if (SimulatorWorldController.instance == null)
        {
            Debug.Log(" ****** the SC is null ******");
            return;
        }
        BullPlayerController controller = SimulatorWorldController.instance.BPC;   //获取牛的控制器
        if (controller == null)
        {
            return;
        }
        Vector3 bullPlayerCenter = controller.ActualCenter; //获取牛的中心点

        isBullEnter = collider.bounds.Contains(bullPlayerCenter);   //检查牛是否进入翻转区域

        if (isBullEnter)
        {
            // Putting the plane through the bull's center makes GetState compare each pillar with
            // the bull: the result is the sign of dot(planeN, pillarCenter - bullCenter).
            planeD = -Vector3.Dot(planeN, bullPlayerCenter);
            //如果柱子的高度低于约定的高度，检查牛是否跳跃成功　
            if (downPillarCenter.y < checkPotY)
            {
                //牛是否翻转过去，使用柱子中心判断
                OnPlaneState curState = GetState(downPillarCenter);
                //如果上一次状态没有初始化
                if (downPillarOnPlaneState == OnPlaneState.EMPTY)
                {
                    // The first reading after entering only records a side, so entering the bounds
                    // never scores by itself.
                    downPillarOnPlaneState = curState;
                }
                //如果跟上一次的状态不同
                else if (downPillarOnPlaneState != curState)
                {
                    //跳跃成功
                    JumpOver();
                    //重置上一次状态
                    downPillarOnPlaneState = curState;
                }
            }
            if (upPillarCenter.y < checkPotY)
            {
                OnPlaneState curState = GetState(upPillarCenter);
                if (upPillarOnPlaneState == OnPlaneState.EMPTY)
                {
                    upPillarOnPlaneState = curState;
                }
                else if (upPillarOnPlaneState != curState)
                {
                    // The pillars are tracked separately, so a bull crossing both in one pass can
                    // call JumpOver twice.
                    JumpOver();
                    upPillarOnPlaneState = curState;
                }
            }
        }
        else
        {
            downPillarOnPlaneState = OnPlaneState.EMPTY; //out trigger  reset states
            upPillarOnPlaneState = OnPlaneState.EMPTY;
        }

    }

    /// <summary>
    /// 跳跃成功
    /// </summary>
    void JumpOver()
    {
        BullPlayerController controller = SimulatorWorldController.instance.BPC;
        if (controller == null)
        {
            return;
        }
        if (!controller.isRagdoll)
        {
            controller.HandleScore_JumpOver(name);
            GameInstance.Instance().AchMgr.CheckNewUnlock(10, 1);
            GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(5, 1);
            SimulatorWorldController.instance.InfPanelManager.talkingDlgMgr.ShowOuter(12);
        }
    }

    /// <summary>
    /// 得到牛在平面的状态
    /// </summary>
    /// <param name="checkPot">检查该牛的中间点</param>
    /// <returns></returns>
    OnPlaneState GetState(Vector3 checkPot)
    {
        // With planeN (0,0,1) and the pillar at z 0, a bull at z 2 gives -2, which is BACK. After
        // the bull moves to z -1 the value is 1, which is FROANT, and the change is reported as a
        // jump. A value of exactly 0 counts as FROANT.
        if (Vector3.Dot(planeN, checkPot) + planeD >= 0)
        {
            return OnPlaneState.FROANT;
        }
        return OnPlaneState.BACK;
    }
}
