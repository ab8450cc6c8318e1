/*
 * Per-navigator state that Line.GetTarget and the Navigation queries read and write: the chosen
 * line section, the targets and the navigator's own obstacle region.
 */
using UnityEngine;

public class NavigationInfo{
    public int curLineIndex;
    public int curSelectSectionIndex;
    public float curSelectSection_t;
    public Vector3 targetPosition;
    public Vector3 midTargetPosition;
    public Vector3 propPosition;
    /**
     * 是否使用中间目标
     */
    public bool useMidTarget;
    /**
     * 四个目的点的状态
     */
    public bool[] usePosState;
    /**
     * 上次碰撞物的名称，根据两次名称来检测是否一直在同一物体上
     */
    public string lastHitObjectName;
    /**
     * 自己所在的障碍区域
     */
    public ObstacleRegion selfObstacleRegin;

    /// <summary>
    /// selfObstacleRegin stays null here and must be assigned before Navigation's intersection
    /// queries use it.
    /// </summary>
    public NavigationInfo() {
        curLineIndex = 0;
        curSelectSectionIndex = 0;
        curSelectSection_t = 0;
        useMidTarget = false;
        usePosState = new bool[4];
        lastHitObjectName = string.Empty;
    }

    public void ResetUsePosState() {
        for (int i = 0; i < usePosState.Length; i++) {
            usePosState[i] = false;
        }
    }
}
