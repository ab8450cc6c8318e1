/*
 * Runs the end-of-level result screen. OnShow(state, failType) pauses the game, computes and banks
 * this run's stars, experience, coins, gems and parts in Statistics, then plays the content tween.
 * OnAnimationOver continues, on victory, with star reveals scheduled through pooled DelayEvent
 * objects that Update ticks, and then a count-up of the result labels. End_LabelAnimation shows
 * the exact values and leads through the reward dialog, an optional rating prompt and the level-up
 * dialog. isHandleOver is set at the end of that chain and keeps the buttons inert until then.
 */
using UnityEngine;
using System.Collections.Generic;
public class S_VictoryPanelManager : MonoBehaviour {

    public static int FAILTYPE_DIED = 0;
    public static int FAILTYPE_TIMEOUT = 1;

    public UISprite bg_Sprite;
    public UISprite[] star_Sprite;
    public UISprite title_Sprite;
    public UILabel score_Label;
    public UILabel killAilenNum_Label;
    public UILabel hurt_Label;
    public UILabel finishTaskNum_Label;
    public UILabel exp_Label;
    public UILabel coin_Label;
    public UISprite next_Sprite;
    public UISprite upgrade_Sprite;

    public UIPlayTween uiPlayTween_Content;

    public Transform coin_Tf;

    private TweenValue tv;
    public TweenScale exp_TweenScale;
    public TweenScale coin_TweenScale;

    /// <summary>
    /// Set true only by CheckLvUp when there is no level-up, or by the level-up dialog's OK; every
    /// button handler returns early while it is false.
    /// </summary>
    public bool isHandleOver = false;//点击判断，因为当显示发奖效果的时候，是完成了的，当时还没有dlog创建的。

    void Init()
    {
        pSystem.Stop();

        // Calling the singleton here creates the DelayEvent pool before the first Obtain call.
        DelayEvent.Instance();

        tv = GetComponent<TweenValue>();
    }

    bool isShowing = false;

    void Awake()
    {
        Init();
    }
    void Start()
    {

    }

    void Update()
    {
        UpdateDelayEvent();

        UpdateUI_Label();
    }

    public void OnClose()
    {
        this.gameObject.SetActiveRecursively(false);
        GameInstance.Instance().Resume();

        if (MainPanelManager.Instance() != null)
        {
            MainPanelManager.Instance().SetPackBagIcon(true);
        }

        isShowing = false;
    }

    /// <summary>
    /// This overload pauses and saves, but it leaves isShowing and the result flow untouched.
    /// </summary>
    public void OnShow()
    {
        this.gameObject.SetActiveRecursively(true);
        GameInstance.Instance().Pause();

        if (MainPanelManager.Instance() != null)
        {
            MainPanelManager.Instance().SetPackBagIcon(false);
        }

        GameData.Instance().Save();
    }

    public bool IsShowing
    {
        get
        {
            return isShowing;
        }
    }

    public void OnShow(GameResultState state, int failType)
    {
        isHandleOver = false;

        isShowing = true;
        this.gameObject.SetActiveRecursively(true);
        // End_LabelAnimation later calls the full Pause once the counting animation is done.
        GameInstance.Instance().Pause_NoScaleTime();

        //关闭声音
        GameInstance.Instance().PauseMusic();

        if (MainPanelManager.Instance() != null)
        {
            MainPanelManager.Instance().SetPackBagIcon(false);
        }

        // Stops any count-up left over from an earlier showing, so Update leaves the zeroed labels
        // alone until Start_LabelAnimation runs.
        labelAnimation = false;

        Hide_AllStars();

        switch (state)
        {
            case GameResultState.FAILED:
                OnShowFail(failType);
                SoundManager.Instance().PlaySound2D(16, 1);

                Platform.FlurryLogEvent(Platform.LEVEL_FAILURE, diary.Id);
                if (diary.PlayTimes == 1)
                {
                    Platform.FlurryLogEvent(Platform.LEVEL_FIRSTFAILURE, diary.Id);
                }
                break;
            case GameResultState.VICTORY:
                OnShowVictory();
                SoundManager.Instance().PlaySound2D(20, 1);

                Platform.FlurryLogEvent(Platform.LEVEL_VICTORY, diary.Id);
                if (diary.PlayTimes == 1)
                {
                    Platform.FlurryLogEvent(Platform.LEVEL_FIRSTVICTORY, diary.Id);
                }
                break;
        }

        //显示广告
        ShowAD();

        Platform.ShowFeatureView();

    }

    #region 失败
    string bgSpriteName_Victory = "dairy_bar_bg3";
    string bgSpriteName_Failed = "lock_bar_bg1";
    string titleSpriteName_Victory = "M_Completed";
    string titleSpriteName_Failed_Died = "You_Dead";
    string titleSpriteName_Failed_Timeout = "Time_out";

    void OnShowFail(int failType)
    {
        Statistics();
        UpdateUI_Label_Init();

        bg_Sprite.spriteName = bgSpriteName_Failed;

        // FAILTYPE_DIED picks the death title; any other value, including FAILTYPE_TIMEOUT, picks
        // the timeout title.
        SetItemSprite(title_Sprite, failType == FAILTYPE_DIED ? titleSpriteName_Failed_Died : titleSpriteName_Failed_Timeout);//设置字体，

        M3DUtil.SetItemVisible(next_Sprite, false, true);
        M3DUtil.SetItemVisible(upgrade_Sprite, true, true);

        uiPlayTween_Content.tweenGroup = 0;
        uiPlayTween_Content.Play(true);


    }
    #endregion

    #region 胜利

    void OnShowVictory()
    {
        UnLockNextDiaryId();

        Statistics();
        UpdateUI_Label_Init();

        bg_Sprite.spriteName = bgSpriteName_Victory;

        SetItemSprite(title_Sprite, titleSpriteName_Victory);

        M3DUtil.SetItemVisible(next_Sprite, true, true);
        M3DUtil.SetItemVisible(upgrade_Sprite, false, true);

        uiPlayTween_Content.tweenGroup = 0;
        uiPlayTween_Content.Play(true);
    }


    /// <summary>
    /// Resizes the sprite to the atlas entry's own width and height, so titles of different sizes
    /// are not stretched to the previous title's size.
    /// </summary>
    void SetItemSprite(UISprite sprite, string spriteName)
    {
        sprite.spriteName = spriteName;
        UISpriteData atlasSpriteData = sprite.GetAtlasSprite();
        sprite.SetDimensions(atlasSpriteData.width, atlasSpriteData.height);
    }

    /// <summary>
    /// Victory starts the star chain at star 0; a failure has zero stars and goes straight to the
    /// label count-up.
    /// </summary>
    public void OnAnimationOver()
    {
        if (GameState.Instance().M_GameResultState == GameResultState.VICTORY)
        {
            StartNextStarAnimation(0);//从第一个星星开始         
        }
        else
        {
            DebuggerUtil.Log(" start label animation");
            Start_LabelAnimation();
        }
    }

    void UnLockNextDiaryId()
    {
        GameData.Instance().depotData.Update_MaxCanPlayDiaryId();
    }
    #endregion 胜利


    #region 统计
    private Diary diary;
    private bool lvUp;


    private int playTime;
    /// <summary>
    /// Reads the last played diary and the running data, updates the diary's best record, credits
    /// experience, coins, gems and parts, and saves. Each call credits the rewards again, so it
    /// must run only once per result.
    /// </summary>
    void Statistics()
    {
        //得到刚才打的日记
        int diaryid = GameData.Instance().depotData.lastPlayDiaryId;
        diary = GameInstance.Instance().DiaryMgr.GetDiary(diaryid);

        //得到基本经验，金币，宝石，奖励物品
        exp = diary.Exp;
        coinNum = diary.CoinNum;
        // The diary's previous star count is read before the record can be overwritten below, so
        // it still holds the best result before this run.
        lastGetStarNum = diary.StarNum;

        GRunningData rData = GameData.Instance().gRunningData;
        playTime = (int)rData.playTime;
        score = rData.score;
        killAilenNum = rData.killAlienNum;
        timeLeft = (int)(rData.playLeftTime);
        hurt = rData.hurt;

        //===========  根据留下时间算星级  60秒3星，30 秒2星 //三星教程有，不完成时候显示1星
        if (rData.playLeftTime > 60)
        {
            // Stars come from the time left: more than 60 s gives 3, more than 30 s gives 2,
            // anything else gives 1. For example, 45.5 s left gives 2, and exactly 30 s gives 1.
            getStarNum = 3;
        }
        else if (rData.playLeftTime > 30)
        {
            getStarNum = 2;
        }
        else
        {
            getStarNum = 1;
        }
        // The tutorial level always counts as 3 stars, with 60 s shown as the time left.
        if (GameInstance.Instance().IsTutorialLv())
        {
            getStarNum = 3;
            timeLeft = 60;
        }


        // A failure overrides all of the above with 0 stars.
        if (GameState.Instance().M_GameResultState == GameResultState.FAILED)
        {
            getStarNum = 0;
        }

        // The record is replaced only on more stars, or on equal stars with a higher score; equal
        // stars and an equal score keep the old record.
        if (getStarNum > lastGetStarNum || getStarNum == lastGetStarNum && score > diary.Score)
        {
            diary.StarNum = getStarNum;//如果超过纪录（星级更多，或星级相同而分数更高），则替换
            diary.Score = score;
            diary.KillAlieNum = killAilenNum;
            diary.TimeLeft = timeLeft;
            diary.Hurt = hurt;
        }


        //随机得到宝石，
        gemNum = MathUtil.IndependentProbability(diary.Gem_Prob) ? diary.GemNum : 0;

        //失败的时候，经验和金币都加百分之10
        if (GameState.Instance().M_GameResultState == GameResultState.FAILED)
        {
            // Integer division keeps a tenth, rounded down: 95 exp becomes 9, and 8 coins become
            // 0.
            exp /= 10;
            coinNum /= 10;
            gemNum = 0;
        }
        else//有星星 才加倍
        {
            // Victory multipliers apply only when the level already had stars before this run, so
            // a first clear pays base exp and coins.
            if (lastGetStarNum > 0) 
            {
                exp = (int)(exp * diary.ExpMult);
                coinNum = (int)(coinNum * diary.CoinNum_Mult);
            }
        }


        // Kept for CheckLvUp, which decides whether the level-up dialog appears once the reward
        // sequence ends.
        lvUp = SimulatorWorldController.instance.RoleAddExp(exp);//看看会不会升级
        GameData.Instance().permanentData.AddCoinNum(coinNum);
        if (gemNum > 0)
        {
            GameData.Instance().permanentData.AddGemNum(gemNum);
        }


        //计算部件奖励
        for (int i = 0; i < 3; i++)
        {
            // Every slot is zeroed first, so slots for stars that were not newly earned stay at id
            // 0 and amount 0.
            rewardIds[i] = rewardNums[i] = 0;//初始化
        }

        // Only newly earned stars grant parts. With 1 star before and 3 now, i runs over 1 and 2,
        // filling slots 1 and 2 from Parts2 and Parts3; a failure with 0 stars fills none.
        for (int i = lastGetStarNum; i < getStarNum; i++)
        {
            if (i == 0)
            {
                rewardIds[i] = diary.Parts1Id;
                rewardNums[i] = diary.Parts1IdNum;
            }
            else if (i == 1)
            {
                rewardIds[i] = diary.Parts2Id;
                rewardNums[i] = diary.Parts2IdNum;
            }
            else
            {
                rewardIds[i] = diary.Parts3Id;
                rewardNums[i] = diary.Parts3IdNum;
            }
        }

        for (int i = 0; i < 3; i++)
        {
            // Id 100 marks a gem reward, which goes to the gem count instead of the parts depot.
            if (rewardIds[i] != 100)
            {
                GameData.Instance().depotData.Add_Parts_Num(rewardIds[i], rewardNums[i]);
            }
            else//宝石
            {
                GameData.Instance().permanentData.AddGemNum(rewardNums[i]);
            }

        }


        //存储
        GameData.Instance().Save();
    }

    private int[] rewardIds = new int[3];
    private int[] rewardNums = new int[3];

    #endregion

    #region 星级红点动画

    public ParticleSystem pSystem;

    /// <summary>
    /// lastGetStarNum is the diary's best star count before this run; getStarNum is the count
    /// earned now.
    /// </summary>
    int lastGetStarNum;
    int getStarNum;


    int score;
    int killAilenNum;
    int timeLeft;
    int hurt;
    int exp;
    int coinNum;
    int gemNum;//宝石奖励

    void UpdateUI_Label()
    {
        if (labelAnimation)
        {
            // Each label shows its final value scaled by the tween's current value and truncated;
            // for example, factor 0.5 with score 305 shows 152.
            float factor = tv.value;

            SetLabelValue((int)(score*factor), (int)(killAilenNum*factor), (int)(hurt*factor), (int)(timeLeft*factor), (int)(exp*factor), (int)(coinNum*factor));
        }

    }

    private void SetLabelValue(int score, int killAilenNum, int hurt, int timeLeft, int exp, int coinNum)
    {

        score_Label.text = string.Empty + score;
        killAilenNum_Label.text = string.Empty + killAilenNum;
        hurt_Label.text = string.Empty + hurt;
        finishTaskNum_Label.text = string.Empty + timeLeft;
        exp_Label.text = string.Empty + exp;
        coin_Label.text = string.Empty + coinNum;
    }

    void UpdateUI_Label_Init()
    {
        SetLabelValue(0, 0, 0, 0, 0, 0);
    }

    private bool labelAnimation = false;

    void Start_LabelAnimation()
    {
        //执行动画
        SoundManager.Instance().PlaySound2D(6, 1);

        // Update starts scaling the labels from the next frame, and End_LabelAnimation clears the
        // flag.
        labelAnimation = true;
        tv.ResetToBeginning();
        tv.PlayForward();
    }

    public void End_LabelAnimation()
    {
        //计数结束直接显示真实值，报证结果正确
        SetLabelValue(score, killAilenNum, hurt, timeLeft, exp, coinNum);
        labelAnimation = false;

        // Victory shows the rewards after a 0.6 s delay and reaches CheckLvUp through
        // RewardEffect; a failure checks for a level-up straight away.
        if (GameState.Instance().M_GameResultState == GameResultState.VICTORY)
        {
            //奖励效果
            DelayEvent reEvent = DelayEvent.Instance().pools.Obtain();
            reEvent.delayTime = 0.6f;
            reEvent.OnDelay = RewardEffect;
            delayEvents.Add(reEvent);
        }
        else
        {
            CheckLvUp();
        }

        MainPanelManager.Instance().CorrectionNum();

        GameInstance.Instance().Pause();
    }

    /// <summary>
    /// Last step of every path after the count-up: it shows the level-up dialog when Statistics
    /// reported one and otherwise unlocks the buttons directly.
    /// </summary>
    void CheckLvUp()
    {
        if (lvUp)
        {
            MainPanelManager.Instance().lvUpDlgMgr.OnShow();
            MainPanelManager.Instance().lvUpDlgMgr.delegate_OK = OnLvUpDlgOk;
        }
        else
        {
            isHandleOver = true;
        }
    }

    void OnLvUpDlgOk()
    {
        isHandleOver = true;
    }

    void Hide_AllStars()
    {
        for (int i = 0; i < star_Sprite.Length; i++)
        {
            M3DUtil.SetItemVisible(star_Sprite[i], false, false);
        }
    }

    /// <summary>
    /// Star callbacks chain by index. After star n's tween, the next star is scheduled while
    /// getStarNum exceeds n + 1; otherwise the label count-up starts. For example, 2 stars reveal
    /// stars 0 and 1 and then count.
    /// </summary>
    public void OnStarAnimationFinished_0()
    {
        ShowEffect(0);

        if (getStarNum > 1)
        {
            StartNextStarAnimation(1);
        }
        else
        {
            Start_LabelAnimation();
        }
    }

    public void OnStarAnimationFinished_1()
    {
        ShowEffect(1);

        if (getStarNum > 2)
        {
            StartNextStarAnimation(2);
        }
        else
        {
            Start_LabelAnimation();
        }
    }

    public void OnStarAnimationFinished_2()
    {
        ShowEffect(2);

        Start_LabelAnimation();
    }

    /// <summary>
    /// Shared with the parameterless StartNextStarAnimation; the star revealed is whichever index
    /// was set last when the delay fires.
    /// </summary>
    int starId = 0;
    private void StartNextStarAnimation()
    {
        M3DUtil.SetItemVisible(star_Sprite[starId], true, false);
        TweenScale tScale = star_Sprite[starId].GetComponent<TweenScale>();
        tScale.ResetToBeginning();
        tScale.PlayForward();
    }

    /// <summary>
    /// Does not show the star yet: it records the index and schedules the reveal 0.6 s later
    /// through a pooled DelayEvent that UpdateDelayEvent ticks.
    /// </summary>
    private void StartNextStarAnimation(int id)
    {
        starId = id;
        DelayEvent dEvent = DelayEvent.Instance().pools.Obtain();
        dEvent.delayTime = 0.6f;
        dEvent.OnDelay = StartNextStarAnimation;
        delayEvents.Add(dEvent);
    }

    void ShowEffect(int id)
    {
        SoundManager.Instance().PlaySound2D(9, 1);

        // The particle system is activated on first use, moved onto the star, and cleared so that
        // earlier particles do not linger.
        if (!pSystem.gameObject.active)
        {
            pSystem.gameObject.SetActiveRecursively(true);
        }
        pSystem.transform.position = star_Sprite[id].transform.position;

        pSystem.Clear();
        pSystem.Play();
    }

    private List<DelayEvent> delayEvents = new List<DelayEvent>();

    private void UpdateDelayEvent()
    {
        for (int i = 0; i < delayEvents.Count; i++)
        {
            DelayEvent dEvent = delayEvents[i];
            if (dEvent.Update())
            {
                delayEvents.Remove(dEvent);
                DelayEvent.Instance().pools.Free(dEvent);
                // A fired event is removed and returned to the pool; stepping i back keeps the
                // element that shifted into this index from being skipped.
                i--;
            }
        }

    }
    #endregion

    #region 银币动画和exp动画
    //经验

    private string GetBoundsIconName(int partId) 
    {
        // Id 100 maps to the gem icon; any other id becomes a parts icon name, e.g. 3 gives
        // "weapon_parts3".
        if (partId == 100)
        {
            return "gem_icon";
        }
        else 
        {
            return "weapon_parts" + partId;
        }
    }

    /// <summary>
    /// Builds the dialog list from slots with a nonzero amount plus the random gem; Statistics
    /// already credited these amounts. With nothing to show, it goes straight to CheckLvUp.
    /// </summary>
    void RewardEffect() 
    {
        List<RewardDlgData> rewardDlgDatas = new List<RewardDlgData>();

        RewardDlgData data;
        for (int i = 0; i < rewardIds.Length; i++)
        {
            if (rewardNums[i] != 0)
            {
                data = RewardDlgData.Instance().pool.Obtain();
                data.name = GetBoundsIconName(rewardIds[i]);
                data.num = rewardNums[i];
                rewardDlgDatas.Add(data);
            }
        }
        if (gemNum > 0)
        {
            data = RewardDlgData.Instance().pool.Obtain();
            data.name = "gem_icon";
            data.num = gemNum;
            rewardDlgDatas.Add(data);
        }

        if (rewardDlgDatas.Count > 0) 
        {
            MainPanelManager.Instance().rewardDlgMgr.StartShowRewardData(rewardDlgDatas);
            MainPanelManager.Instance().rewardDlgMgr.OnFinished = OnRewardEffectFinished;
        }
        else 
        {
            CheckLvUp();
            Debug.Log(" rewrad effect no   -------");
        }

	}

    void OnRewardEffectFinished() 
    {
        if (IsRate())
        {
            Rate();
        }
        else
        {
            CheckLvUp();
            Debug.Log(" rewrad effect over   -------");
        }
    }

    /// <summary>
    /// True only when the player has neither rated nor been prompted, and the last played diary id
    /// is 0.
    /// </summary>
    bool IsRate() 
    {
        return !GameData.Instance().settingData.isRate 
            && !GameData.Instance().settingData.isRateTip 
            && GameData.Instance().depotData.lastPlayDiaryId == 0;
    }

    void Rate()
    {
        MainPanelManager.Instance().askDlgMgr.OnShow("Like our game? Rate us 5 stars in google play!", true);
        MainPanelManager.Instance().askDlgMgr.delegate_YES = OnAskRateYes;
        MainPanelManager.Instance().askDlgMgr.delegate_NO = OnAskRateNo;
        // Marking the prompt as shown makes IsRate false afterwards, so the prompt appears at most
        // once while the setting is kept.
        GameData.Instance().settingData.isRateTip = true;
    }

    void ShowAD()
    {
        // The same IsRate test picks which GameInterrupt overload runs; playTime is passed only
        // when no rating prompt is due.
        if (IsRate())
        {
            GameInstance.Instance().GameInterrupt();
        }
        else 
        {
            GameInstance.Instance().GameInterrupt(playTime);
        }
    }

    void OnAskRateYes()
    {
        Platform.Rating();
        CheckLvUp();
        GameData.Instance().settingData.isRate = true;
    }
    void OnAskRateNo()
    {
        CheckLvUp();
    }
    #region 旧的
    /// <summary>
    /// Schedules coins, gems and parts at 0.6 s, 2 s and 4 s; it is marked obsolete and is not
    /// called in this class.
    /// </summary>
    [System.Obsolete]
    void RewardEffect_Old()
    {
        DelayEvent reEvent;
        if (coinNum > 0)
        {
            reEvent = DelayEvent.Instance().pools.Obtain();
            reEvent.delayTime = 0.6f;
            reEvent.OnDelay = RewardCoin;
            delayEvents.Add(reEvent);
        }
        if (gemNum > 0)
        {
            reEvent = DelayEvent.Instance().pools.Obtain();
            reEvent.delayTime = 2;
            reEvent.OnDelay = RewardGem;
            delayEvents.Add(reEvent);
        }

        if (HasPartsReward())
        {
            reEvent = DelayEvent.Instance().pools.Obtain();
            reEvent.delayTime = 4;
            reEvent.OnDelay = RewardParts;
            delayEvents.Add(reEvent);
        }
    }
    [System.Obsolete]
    bool HasPartsReward()
    {
        for (int i = 0; i < 3; i++)
        {
            if (rewardNums[i] > 0)
            {
                return true;
            }
        }

        return false;
    }
    [System.Obsolete]
    void RewardCoin() 
    {
        DBData dBData = DynamicBonusEffect.Instance().pool_DBData.Obtain();
        dBData.num = coinNum;
        dBData.startPot = coin_Tf.position;
        dBData.endPot = MainPanelManager.Instance().GetDynamicEffectEndPot(DynamicEffectType.COIN);
        dBData.startScale = Vector3.one;
        dBData.endScale = Vector3.one;
        dBData.type = DynamicEffectType.COIN;
        DynamicBonusEffect.Instance().StartAnimation(dBData);
    }

    void RewardGem()
    {
        DBData dBData = DynamicBonusEffect.Instance().pool_DBData.Obtain();
        dBData.num = gemNum;
        dBData.startPot = UICamera.mainCamera.transform.position;
        dBData.endPot = MainPanelManager.Instance().GetDynamicEffectEndPot(DynamicEffectType.GEM);
        dBData.startScale = Vector3.one;
        dBData.endScale = Vector3.one;
        dBData.type = DynamicEffectType.GEM;
        DynamicBonusEffect.Instance().StartAnimation(dBData);
        GameData.Instance().permanentData.AddGemNum(gemNum);//效果一般了，再加
    }

    void RewardParts()
    {
        DBData dBData = DynamicBonusEffect.Instance().pool_DBData.Obtain();
        dBData.num = 1;
        dBData.startPot = UICamera.mainCamera.transform.position;
        dBData.endPot = MainPanelManager.Instance().GetDynamicEffectEndPot(DynamicEffectType.BOX);
        dBData.startScale = Vector3.one * 0.5f;
        dBData.endScale = Vector3.one * 1.5f;
        dBData.type = DynamicEffectType.BOX;
        dBData.internalType =DynamicEffectType.PARTS;

        for (int i = 0; i < 3; i++)
        {
            if (rewardIds[i] != 100)
            {
                dBData.weaponPartsNums[rewardIds[i]] = rewardNums[i];
            }
        }

        DynamicBonusEffect.Instance().StartAnimation(dBData);
    }
    #endregion 旧的
    #endregion

    #region 按钮回调
    public void OnRetry()
    {
        // Buttons do nothing until the result flow has finished and set isHandleOver.
        if (!isHandleOver)
        {
            return;
        }
        GameInstance.Instance().PlayBtnSound();
        GameInstance.Instance().OnRestart();

        Platform.HideFeatureView();
    }

    public void OnBack()
    {
        if (!isHandleOver)
        {
            return;
        }
        GameInstance.Instance().PlayBtnSound();
        GameInstance.Instance().Resume();
        GameInstance.Instance().OnMenu();

        Platform.HideFeatureView();
    }

    public void OnNext()
    {
        if (!isHandleOver)
        {
            return;
        }
        GameInstance.Instance().PlayBtnSound();
        // Advancing the id before restarting makes the next level the one that loads, and it stays
        // selected if the player backs out.
        GameData.Instance().depotData.lastPlayDiaryId++;//加了，所以如果点击返回上一界面也还会挑战进去

        GameInstance.Instance().OnRestart();

        Platform.HideFeatureView();
    }


    public void OnUpgrade()
    {
        if (!isHandleOver)
        {
            return;
        }
        GameInstance.Instance().PlayBtnSound();
        Platform.HideFeatureView();
        GameInstance.Instance().OnDepotShow();
        GameInstance.Instance().BackpackPanelMgr.OpenOnFailedPanel = true;
    }
    
    #endregion
}
