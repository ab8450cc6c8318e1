/*
 * Settings panel built on PausePanelManager. It swaps the sound section for a credits view and
 * toggles notifications, asking for confirmation only when switching them off. _UpdateUI refreshes
 * the base UI and then sets the notification icons from the saved setting.
 */
using UnityEngine;

public class S_SettingPanelManager : PausePanelManager {

    public UIButton creditBtn;
    public UIWidget soundContent;
    public UIWidget creditContent;

    public void OnCredit()
    {
        GameInstance.Instance().PlayBtnSound();
        M3DUtil.SetItemVisible(creditBtn, false, true);
        M3DUtil.SetItemVisible(soundContent, false, true);
        M3DUtil.SetItemVisible(creditContent, true, true);
    }

    public override bool _OnBack()
    {
        return base._OnBack();
    }

    public override void _OnShow()
    {
        // Each time the panel opens, the credits view starts hidden; the sound section and credit
        // button are not shown again here.
        M3DUtil.SetItemVisible(creditContent, false, true);
    }

    public override void _OnHideOver()
    {
    }

    public UISprite notification_Sprite;
    public UISprite notificationOn_Sprite;
    public UISprite notificationOff_Sprite;
    private string notificationOn_Name = "notice_up";
    private string notificationOff_Name = "notice_down";
    public void OnNotification()
    {
        GameInstance.Instance().PlayBtnSound();
        bool isOn = GameData.Instance().settingData.notification;
        // Switching off goes through the ask dialog and only takes effect in
        // OnNotificationAsk_Yes; switching on is applied at once.
        if (isOn)
        {
            MainPanelManager.Instance().askDlgMgr.OnShow("Close notification?", true);
            MainPanelManager.Instance().askDlgMgr.delegate_YES = OnNotificationAsk_Yes;
        }
        else
        {
            GameData.Instance().settingData.notification = !isOn;
            _UpdateUI();
        }
    }

    private void OnNotificationAsk_Yes()
    {
        GameData.Instance().settingData.notification = false;
        _UpdateUI();
        // Pending notifications are cancelled only on this confirmed switch-off path.
        Platform.cancleAllNotification();//取消所有
    }

    public override void _UpdateUI()
    {
        base._UpdateUI();
        bool isOn = GameData.Instance().settingData.notification;
        UpdateUI_Notification(isOn);
    }

    private void UpdateUI_Notification(bool notificationOn) 
    {
        M3DUtil.SetItemVisible(notificationOn_Sprite, notificationOn, true);
        M3DUtil.SetItemVisible(notificationOff_Sprite, !notificationOn, true);
        notification_Sprite.spriteName = notificationOn ? notificationOn_Name : notificationOff_Name;
    }
}
