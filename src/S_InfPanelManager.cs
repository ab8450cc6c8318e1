/*
 * Drives the in-game scoring display from a ScoreCount object. Init creates the ScoreCount,
 * passing it this manager, and restores the last recorded total; Start caches the label and slider
 * components and draws the first values. While the game runs, Update ticks the score counter and
 * feeds queued special names to the screen one at a time. A name flagged as show-once is never
 * displayed again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class S_InfPanelManager : MonoBehaviour
{
    private ScoreCount scoreCount;


    #region 组件

    public GameObject totalScoreLabel;
    public GameObject onceScoreLabel;
    public GameObject progress;

    public GameObject scoreLabel;
    public GameObject scoreNameLabel;

    public GameObject scoringPanel;

    public GameObject aniScoreLabel;

    public GameObject[] numAnimalLabels;//动画数字UI


    private UILabel ui_tScoreLabel;
    private UILabel ui_oScoreLabel;
    private UILabel ui_sLable;
    private UILabel ui_sNameLabel;
    private UISlider ui_progress;
    private UILabel ui_aniScoreLabel;


    private UpcastAnimation[] upcastNumAnimations = new UpcastAnimation[3];//根据numAnimalLabels生成的动画，添加了脚本的动画数字UI。

    #endregion 组件



    public PlayNumEffectManager playNumEffectMgr;//其他地方会用到，所以没有声明为private

    public TalkingDlgManager talkingDlgMgr;



    public GameObject specialNameLabel;

    private void InitUI()
    {
        ui_tScoreLabel = totalScoreLabel.GetComponent<UILabel>();
        ui_oScoreLabel = onceScoreLabel.GetComponent<UILabel>();
        ui_sLable = scoreLabel.GetComponent<UILabel>();
        ui_sNameLabel = scoreNameLabel.GetComponent<UILabel>();
        ui_progress = progress.GetComponent<UISlider>();
        ui_aniScoreLabel = aniScoreLabel.GetComponent<UILabel>();

        //数字动画 动画对象初始化
        for (int i = 0; i < numAnimalLabels.Length; i++)
        {
            upcastNumAnimations[i] = numAnimalLabels[i].GetComponent<UpcastAnimation>();
            numAnimalLabels[i].SetActiveRecursively(false);//暂停状态不显示。
        }
    }

    /// <summary>
    /// 获取一个有效的动画处理对象
    /// </summary>
    /// <returns></returns>
    public UpcastAnimation GetValidateNumAnimation()
    {
        //得到有效对象
        for (int i = 0; i < upcastNumAnimations.Length; i++)
        {
            // Scans in index order and returns the first slot whose animation is idle; when every
            // slot is busy it returns null, so callers must check the result before using it.
            if (!upcastNumAnimations[i].IsAnimationing())
            {
                return upcastNumAnimations[i];
            }
        }

        return null;
    }

    void Start()
    {
        InitUI();
        // This reads scoreCount, which only Init creates, so Init has to run before this Start.
        UpdateSocreAndName();
    }

    // Update is called once per frame
    void Update()
    {
        #region 

        // While paused, neither the score counter nor the special-name queue advances; queued
        // names wait until the game resumes.
        if (GameInstance.Instance().IsPause())
        {
            return;
        }

        if (scoreCount != null)
        {
            scoreCount.Update();
        }

        //更新特殊名字队列
        UpdateSpecialNamesQueue();
        #endregion 
    }

    /// <summary>
    /// 更新分数和评分名字
    /// </summary>
    public void UpdateSocreAndName()
    {
        //加分的速度
        if (scoreCount.StartAnimation_AddScore)
        {
            // While the add-score animation runs, the per-kill label shows the animated amount
            // instead of the final OnceAddScore; the total is written the same way in both
            // branches.
            ui_tScoreLabel.text = "SCORE: " + scoreCount.TotalScore;
            ui_oScoreLabel.text = "+ " + scoreCount.OnceAddScore_Animation;
        }
        else
        {
            ui_tScoreLabel.text = "SCORE: " + scoreCount.TotalScore;
            ui_oScoreLabel.text = "+ " + scoreCount.OnceAddScore;
        }

        // Shows base and multiplier side by side, e.g. base 120 and magnification 3 give "120 X
        // 3".
        ui_sLable.text = scoreCount.BaseScore + " X " + scoreCount.MagnificationScore;
        ui_sNameLabel.text = scoreCount.ScoreName;

    }

    /// <summary>
    /// 更新时间进度条
    /// </summary>
    public void UpdateProgress()
    {
        //更新时间进度条
        ui_progress.value = scoreCount.GetTimeProgress;
    }

    /// <summary>
    /// 评分UI显示
    /// </summary>
    public void ShowStartScoreCountUI()
    {
        scoringPanel.SetActiveRecursively(true);
        ui_progress.gameObject.SetActiveRecursively(true);
    }

    /// <summary>
    /// 评分界面隐藏
    /// 用于连杀评分
    /// </summary>
    public void HideStartScoreCountUI()
    {
        scoringPanel.SetActiveRecursively(false);
        ui_progress.gameObject.SetActiveRecursively(false);

        // Hiding the live panel immediately brings up the end-of-combo multiplier label.
        ShowAniScoreLabel();
    }

    /// <summary>
    /// 显示结束时的挂你
    /// </summary>
    public void ShowAniScoreLabel()
    {
        ui_aniScoreLabel.text = scoreCount.EndBaseScore + " X " + scoreCount.EndMagScore;
        aniScoreLabel.SetActiveRecursively(true);
        aniScoreLabel.GetComponent<UIPlayTween>().Play(true);
    }

    /// <summary>
    /// 最终倍率动画播放完成
    /// </summary>
    public void OnAniScoreLabelFinished()
    {
        //特效结束以后回调 隐藏
        aniScoreLabel.SetActiveRecursively(false);
        Debug.Log("on finished");
    }



    /// <summary>
    /// 显示特殊名字
    /// 显示，并且添加到specialNameSprite队列中
    /// </summary>
    /// <param name="specialName"></param>
    public void ShowSpecialName(String specialName, bool showOnce)
    {
        //如果包含，显示过，直接返回
        if (showedSpecialNames.Contains(specialName))
            return;

        // Only show-once names are recorded, so a name queued with showOnce false can be queued
        // again later until a show-once call records it.
        if (showOnce)
        {
            showedSpecialNames.Add(specialName);
        }


        specialNames.Enqueue(specialName);
    }
    /// <summary>
    /// Applies the same show-once filter as ShowSpecialName but skips the queue, so it can replace
    /// a name that is already on screen.
    /// </summary>
    public void ShowSpecialNameImmediately(String specialName, bool showOnce)
    {
        if (showedSpecialNames.Contains(specialName))
            return;

        if (showOnce)
        {
            showedSpecialNames.Add(specialName);
        }

        PlaySpecialName(specialName);
    }

    /// <summary>
    /// 更新特殊名字队列，更新显示的特殊名字
    /// 内部调用
    /// </summary>
    private void UpdateSpecialNamesQueue()
    {
        //得到名字队列的长度
        int queueCount = specialNames.Count;
        // The label's active state marks whether a name is on screen; at most one name is dequeued
        // per frame, and only after the label has been deactivated, so queued names play one after
        // another.
        if (queueCount > 0 && !specialNameLabel.active)
        {
            //逐个展示评分名字
            String speidalName = specialNames.Dequeue();

            PlaySpecialName(speidalName);
        }
    }

    private void PlaySpecialName(String name)
    {
        //播放
        specialNameLabel.SetActiveRecursively(true);
        specialNameLabel.GetComponent<UIPlayTween>().Play(true);

        specialNameLabel.GetComponent<UILabel>().text = name;
    }





    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        if (scoreCount == null)
        {
            scoreCount = new ScoreCount(this);
        }

        scoreCount.Init();
        // The total restarts from the last loaded record rather than zero, so a replay keeps the
        // saved score.
        scoreCount.TotalScore = lastRecordScore;
        scoringPanel.SetActiveRecursively(false);

        specialNameLabel.SetActiveRecursively(false);

    }

    /// <summary>
    /// 处理交互
    /// </summary>
    /// <param name="ia"></param>
    /// <param name="targetObject"></param>
    public void HandleInteract(InteractAction ia, string targetObject)
    {

        // Targets with no InteractData entry are ignored and never reach the score counter.
        if (InteractData.GetInteractData(targetObject) == null)
        {
            return;
        }

        scoreCount.HandleInteract(ia, targetObject);

    }





    /// <summary>
    /// 设置上一次游戏保持的分数，而不是重新开始
    /// </summary>
    private int lastRecordScore = 0;



    /// <summary>
    /// 读取纪录
    /// </summary>
    public void LoadRecord(int score)
    {
        // Also kept in lastRecordScore so that a later Init restores the same total; scoreCount
        // must already exist, so Init has to come before this call.
        lastRecordScore = score;
        scoreCount.TotalScore = score;
        UpdateSocreAndName();

        Debug.Log(" ************ last record" + lastRecordScore);
    }



    #region 特殊名字处理

    /// <summary>
    /// Filled only by show-once calls and never cleared in this class, so such names stay
    /// suppressed for the lifetime of the manager.
    /// </summary>
    private List<String> showedSpecialNames = new List<String>();//已经显示出来的名字，显示过一次的名字不用再显示。


    private System.Collections.Generic.Queue<String> specialNames = new Queue<String>();



    #endregion 特殊名字处理
}
