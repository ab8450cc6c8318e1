/*
 * Scores the player's interactions in timed combo windows. HandleInteract counts how often each
 * action hits each target within the window. Collisions and repeats past g_MaxSameCountNum are
 * scored at once; other hits queue and are scored one per MTime tick. A window's score is base
 * times multiplier, and each change is queued for a popup. Update must run every frame: it
 * advances the window clock, ends the window after g_OnceCountTime, then animates the window score
 * into the total over two seconds and reports it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 行为得分统计
/// </summary>
public class ScoreCount
{
    /// <summary>
    /// Window length in seconds; each scored action that raises the multiplier resets the clock to
    /// 0, so a steady chain keeps the window open.
    /// </summary>
    public const float g_OnceCountTime = 5f;
    /// <summary>
    /// Per-window repeat limit: the first three hits of one action on one target are queued and
    /// each adds 1 to the multiplier; later ones are scored at once and add none.
    /// </summary>
    public const int g_MaxSameCountNum = 3;
    private S_InfPanelManager infPanelMgr;
   
    /// <summary>
    /// 最终分数(没有乘以倍数)
    /// </summary>
    private float baseScore;
    /// <summary>
    /// 倍数
    /// </summary>
    private float magnificationScore;
    /// <summary>
    /// 要增加的分数
    /// </summary>
    private float addBaseScore;
    /// <summary>
    /// 要增加的倍数
    /// </summary>
    private float addMagnificationScore;

    /// <summary>
    /// 总分数
    /// </summary>
    private float totalScore;

    /// <summary>
    /// 一次倒计时总分数
    /// </summary>
    private float onceAddScore;
    /// <summary>
    /// 动画显示分数
    /// </summary>
    public int OnceAddScore_Animation
    {
        get { return (int)onceAddScore_Animation; }
    }

    private float onceAddScore_Animation;
    private bool startAnimation_AddScore;
    public bool StartAnimation_AddScore
    {
        get { return startAnimation_AddScore; }
    }



    /// <summary>
    /// startOnceCount and endOnceCount are always set as opposites, so exactly one of
    /// IsStartOnceCount and IsEndOnceCount holds; before any window, IsEndOnceCount is true.
    /// </summary>
    private bool startOnceCount;

    /// <summary>
    /// Hits within the repeat limit wait here until the MTime tick scores them; cleared when a
    /// window ends.
    /// </summary>
    private Queue<Record> waitQueue = new Queue<Record>();
    /// <summary>
    /// Score changes awaiting a popup; not cleared at window end, so popups already earned still
    /// show.
    /// </summary>
    private Queue<int> waitNums = new Queue<int>();
    private float elapseTime;
    private MTime mtime;
    private List<Record> records = new List<Record>();
    public ScoreCount(S_InfPanelManager infPanelMgr)
    {
        this.infPanelMgr = infPanelMgr;
        // ProcessRecord runs on this timer's OnTime, and the timer is only advanced from Update
        // while a window runs, so queued hits are not scored between windows.
        mtime = new MTime(0.5f);
        mtime.OnTime += ProcessRecord;
    }

   

    /// <summary>
    /// 基本分数
    /// </summary>
    public int BaseScore
    {
        get { return (int)baseScore; }
        set { baseScore = value; }
    }
    /// <summary>
    /// 倍数分数
    /// </summary>
    public int MagnificationScore
    {
        get { return (int)magnificationScore; }
        set { magnificationScore = value; }
    }
    /// <summary>
    /// 总分数
    /// </summary>
    public int TotalScore
    {
        get { return (int)totalScore; }
        set { totalScore = value; }
    }
    /// <summary>
    /// 一次倒计时总分数
    /// </summary>
    public int OnceAddScore
    {
        get { return (int)onceAddScore; }
        set { onceAddScore = value; }
    }

    public bool IsStartOnceCount
    {
        get { return startOnceCount && !endOnceCount; }
    }

    public bool IsEndOnceCount
    {
        get { return !startOnceCount && endOnceCount; }
    }

    /// <summary>
    /// 时间进度
    /// </summary>
    public float GetTimeProgress
    {
        // 1 at the window's start and 0 at its end: after 2 s of 5, (5 - 2) / 5 = 0.6.
        get { return (g_OnceCountTime-elapseTime) / g_OnceCountTime; }
    }


    /// <summary>
    /// 开始一次倒计时
    /// </summary>
    public void StartOnceCount()
    {
        startOnceCount = true;
        endOnceCount = false;
        elapseTime = 0;
        // Repeat counts restart each window, so the next hit on any target counts as num 1 again.
        records.Clear();
        mtime.Restart(true);
        scoreName = string.Empty;
      
        infPanelMgr.ShowStartScoreCountUI();
    }
    /// <summary>
    /// 结束一次倒计时
    /// </summary>
    public void EndOnceCount()
    {
        // The final window values are copied before being zeroed below; UpdateEndUI animates from
        // these copies, and onceAddScore itself is left until that animation finishes.
        startAnimation_AddScore = true;
        time_AnimationAddScore = 0f;
        startAnimationTotalScore = totalScore;
        endBaseScore = baseScore;
        endMagScore = magnificationScore;
        endOnceAddScore = onceAddScore;

        infPanelMgr.HideStartScoreCountUI();
        startOnceCount = false;
        endOnceCount = true;
        addBaseScore = 0f;
        baseScore = 0f;
        magnificationScore = 0;
        scoreName = string.Empty;
        records.Clear();
        waitQueue.Clear();
        
    }


    /// <summary>
    /// 处理行为
    /// </summary>
    public void HandleInteract(InteractAction ia, string targetObject)
    {
        // The first hit after a window ends, or before any window, opens a new one, resetting
        // counts and the clock.
        if (IsEndOnceCount)//enter next once count
        {
            StartOnceCount();
        }

        
        int num = ComputerActionNum(ia, targetObject);

        // The first Attack on a target gets num 1 and is queued; the fourth in the same window has
        // num 4 and is scored immediately. COLLIDE skips the queue whatever its count.
        if (ia == InteractAction.COLLIDE || num > g_MaxSameCountNum)
        {
            ComputerScore(ia, targetObject, num);
        }
        else
        {
            Record record = new Record(ia, targetObject);
            record.num = num;
            waitQueue.Enqueue(record);
        }
    }

    /// <summary>
    /// 计算分数
    /// </summary>
    public void ComputerScore(InteractAction ia, string targetObject, int actionNum)
    {

        InteractData id=InteractData.GetInteractData(targetObject);
        
       
        // The product before and after the switch gives this hit's contribution to the window
        // score for the popup.
        float oldTotalScore = baseScore * magnificationScore;
		
        switch (ia)
        {
            case InteractAction.COLLIDE:
                // A collision only adds base score. It sets the multiplier to 1 if none was earned
                // yet but never raises it, and leaves the display name unchanged.
                baseScore += actionNum == 1 ? id.collideScore : id.collideScore_Add;
                if (magnificationScore == 0) magnificationScore = 1;
                UpdateScore();
                break;
            case InteractAction.ATTACK:
                Computer(ia, targetObject, id.attackScore, id.interactScore_Add, actionNum);

                UpdateScoreAndName("Attack", targetObject);

                break;
            case InteractAction.JUMPOVER:
                Computer(ia, targetObject, id.jumpOverScore, id.interactScore_Add, actionNum);

                UpdateScoreAndName("Jump over", targetObject);

				break;
            case InteractAction.TONGUE:
                Computer(ia, targetObject, id.tongueScore, id.interactScore_Add, actionNum);

                UpdateScoreAndName("Tongue", targetObject);

				break;
            case InteractAction.TREADMILL:
                Computer(ia, targetObject, id.collideScore, id.interactScore_Add, actionNum);
                UpdateScoreAndName("Collide", targetObject);
                break;
            case InteractAction.JUMPON:
                Computer(ia, targetObject, id.jumpOnScore, id.interactScore_Add, actionNum);
                UpdateScoreAndName("Jump on", targetObject);
                break;
            case InteractAction.ACCESS:
                Computer(ia, targetObject, id.accessScore, id.interactScore_Add, actionNum);
                UpdateScoreAndName("Access", targetObject);
                break;
            case InteractAction.SHOTSUCCESS:
                Computer(ia, targetObject, id.shotSuccessScore, id.interactScore_Add, actionNum);
                UpdateScoreAndName("Shot success", targetObject);
                break;
            case InteractAction.BOMB_BLAST:
                Computer(ia, targetObject, id.BlowUpScore, id.interactScore_Add, actionNum);
                UpdateScoreAndName("Hit by", targetObject);
                break;
            case InteractAction.CAR_CRASH:
                Computer(ia, targetObject, id.WipeOutScore, id.interactScore_Add, actionNum);
                UpdateScoreAndName("Hit by", targetObject);
                break;
            case InteractAction.CANNON_LAUNCH:
            case InteractAction.HIT_CONVEYOR:
            // These three actions share the catapult score and the "Hit by" label.
            case InteractAction.TREBUCHET_PROJECTILE:
                Computer(ia, targetObject, id.CatapultScore, id.interactScore_Add, actionNum);
                UpdateScoreAndName("Hit by", targetObject);
                break;
            case InteractAction.ROCKET_RIDE:
                // Rocket rides reuse the catapult score but show a different label.
                Computer(ia, targetObject, id.CatapultScore, id.interactScore_Add, actionNum);
                UpdateScoreAndName("Fly on", targetObject);
                break;
        }

        

        float newTotalScore = baseScore * magnificationScore;
        float dValue=newTotalScore-oldTotalScore;
        // Base 10 at multiplier 1 gives 10; an attack adding 20 and raising the multiplier to 2
        // gives 30 × 2 = 60, so 50 is queued. Actions missing from the switch change nothing and
        // queue nothing; the cast truncates fractions.
        if (dValue != 0)
        {
            waitNums.Enqueue((int)dValue);
        }
       


    }

    /// <summary>
    /// 计算分数和倍数
    /// </summary>
    /// <param name="ia">交互方式</param>
    /// <param name="targetObject">交互对象</param>
    /// <param name="addBaseScore">当num==1时的分数</param>
    /// <param name="addScore">当num＞1时的分数</param>
    /// <param name="num">交互次数</param>
    private void Computer(InteractAction ia, string targetObject, float addBaseScore, float addScore, int num)
    {
        // The first hit in a window earns the action's own score; later hits earn the shared
        // repeat score.
        this.addBaseScore = num == 1 ?  addBaseScore : addScore;
        baseScore += this.addBaseScore;
        addMagnificationScore =  num<=g_MaxSameCountNum? 1 : 0;
         magnificationScore += addMagnificationScore;
         if (num <= g_MaxSameCountNum)
         {
             elapseTime = 0f;
         }
         // A repeat past the limit while the multiplier is below 3 lifts it straight to 4:
         // multiplier 1 with num 4 becomes 4, while 3 or more is left alone.
         if (magnificationScore < g_MaxSameCountNum)
         {
             if (num > g_MaxSameCountNum)
             {
                 magnificationScore = g_MaxSameCountNum + 1;
             }
         }
        
    }

    /// <summary>
    /// 计算次数
    /// </summary>
    /// <param name="ia"></param>
    /// <param name="targetObject"></param>
    private int ComputerActionNum(InteractAction ia, string targetObject)
    {
        Record record = GetRecord(ia, targetObject);
        if (record == null)
        {
            record = new Record(ia,targetObject);
            records.Add(record);
        }
        // New records start at 0, so a first occurrence returns 1.
        record.num += 1;
        return record.num;
    }

    private int GetActionNum(InteractAction ia, string targetObject)
    {
        Record record = GetRecord(ia, targetObject);

        if (record != null)
        {
            return record.num;
        }
        return 0;
    }

    private Record GetRecord(InteractAction ia, string targetObject)
    {
        for (int i = 0; i < records.Count; i++)
        {
            // Matches on both action and target name, compared by string value.
            if (records[i].IsEqual(ia, targetObject))//同一物体或同一用途的
            {
                return records[i];
            }
        }
        return null;
    }

    public void Update()
    {


        if (IsStartOnceCount)
        {
            
            elapseTime += Time.deltaTime;
            mtime.Update();
            if (elapseTime > g_OnceCountTime)
            {
                // Clamped to the window length so progress reads exactly 0 in the frame the window
                // ends.
                elapseTime = g_OnceCountTime;

                
                EndOnceCount();
            }
            infPanelMgr.UpdateProgress();
           


        }
        // These run every frame, even between windows, so the score transfer and pending popups
        // continue after a window closes.
        UpdateEndUI();
        UpdateWaitNums();



    }

    private void ProcessRecord()
    {
        int num = waitQueue.Count;
        if (num > 0)
        {
            // One queued hit is scored per tick, so a burst of hits appears as a series of
            // separate increments.
            Record record = waitQueue.Dequeue();
            ComputerScore(record.ia, record.targetObject, record.num);
           
        }
    }


    private void UpdateWaitNums()
    {
        int num=waitNums.Count;
        
        if (num > 0)
        {
            UpcastAnimation animation=infPanelMgr.GetValidateNumAnimation();
            // With no free animation the number stays queued and is retried next frame; at most
            // one popup starts per frame.
            if (animation != null)
            {
                int _num = waitNums.Dequeue();
                animation.gameObject.GetComponent<UILabel>().text = string.Empty+_num;
                animation.StartAnimation();
            }
        }
    }

    private void UpdateScoreAndName(string actionName, string actionObject)
    {

        
        onceAddScore = baseScore * magnificationScore;
        // The label is joined to the target's showname with a space, e.g. "Attack" and "Crate"
        // give "Attack Crate".
        scoreName = actionName + " " + InteractData.GetInteractData(actionObject).showname;
        infPanelMgr.UpdateSocreAndName();
    }

    private void UpdateScore()
    {
        onceAddScore = baseScore * magnificationScore;
        infPanelMgr.UpdateSocreAndName();
    }

    private string scoreName;
    public string ScoreName
    {
        get { return scoreName; }
    }

    #region 动画扣分
    /// <summary>
    /// 动画持续时间
    /// </summary>
    private float time_AnimationAddScore;
    private float startAnimationTotalScore;
    
    private float endBaseScore;
    public int EndBaseScore
    {
        get { return (int)endBaseScore; }
    }
    private float endMagScore;
    public int EndMagScore
    {
        get { return (int)endMagScore; }
    }
    private bool endOnceCount = true;//是否结束一次倒计时
    private float endOnceAddScore;

    private void UpdateEndUI()
    {
        if (startAnimation_AddScore)
        {
            time_AnimationAddScore += Time.deltaTime;
            // Mathf.Lerp clamps its factor, so the shown window score falls linearly from its
            // final value to 0 over 2 s: 60 shows 30 after 1 s.
            onceAddScore_Animation = Mathf.Lerp(endOnceAddScore, 0, time_AnimationAddScore / 2f);
            // The total gains what has drained so far: a start total of 100 with 60 to transfer
            // reads 130 after 1 s and 160 at the end, in whole steps because the animated value is
            // truncated.
            totalScore = startAnimationTotalScore + (endOnceAddScore - OnceAddScore_Animation);
            // Exact 0 is reached once 2 s have passed, since the clamped Lerp then returns its end
            // value.
            if (onceAddScore_Animation == 0)
            {
                startAnimation_AddScore = false;
                // If a new window opened during the animation, its live score is kept.
                if (IsEndOnceCount)
                {
                    onceAddScore = 0;
                }
                // Achievements and tasks receive the finished window's score, not the total;
                // victory is triggered when the level task check returns true.
                GameInstance.Instance().AchMgr.CheckNewUnlock(AchVisitId.SCORE,(int)endOnceAddScore);
                GameInstance.Instance().TaskMgr.challengeTaskMgr.CheckTaskProgress(18, (int)endOnceAddScore);
                GameInstance.Instance().TaskMgr.dailyTaskMgr.CheckTaskProgress(8, (int)endOnceAddScore);

                if(GameInstance.Instance().TaskMgr.lvTaskMgr.CheckLvTaskCompleted(8,(int)endOnceAddScore)){
                    SimulatorWorldController.instance.OnVictory();
                }

                // The running total is saved only when a transfer finishes.
                GameData.Instance().gRunningData.score = (int) totalScore; 
            }
            infPanelMgr.UpdateSocreAndName();
            
        }

          

        
    }
    private void UpdateStartUI()
    {

    }
    #endregion

    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Returns counts and scores to the state before any window; the end animation, clock,
        // popup queue and display name are not touched.
        records.Clear();
        waitQueue.Clear();
        baseScore = 0f;
        magnificationScore = 0f ;
        addBaseScore = 0f ;
        addMagnificationScore= 0f ;
         totalScore= 0f ;
         onceAddScore= 0f ;
         startOnceCount= false ;
         endOnceCount = true;
    }
}
/// <summary>
/// Counter for one action on one target within a window; a queued copy also carries that hit's
/// count at the time it was queued.
/// </summary>
class Record
{
    public Record()
    {
        
    }
    public Record(InteractAction ia, string targetObject)
    {
        this.ia = ia;
        this.targetObject = targetObject;
        num = 0;
    }

    public InteractAction ia;
    public string targetObject;
    public int num;

    public bool IsEqual(InteractAction ia, string targetObject)
    {
        return this.ia == ia && this.targetObject == targetObject;
    }
}
