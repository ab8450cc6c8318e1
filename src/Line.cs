/*
 * Models one straight track segment split into four equal sections and picks target points on it.
 * Init derives the center, unit direction, length and a vertical plane through the segment.
 * GetTarget then writes a point from a random free section into a NavigationInfo, and the plane
 * tells which side of the segment a position lies on.
 */
using UnityEngine;
using System.Collections.Generic;

public class Line{

    public const int secetionNum = 4;
    public Vector3 startPosition;
    public Vector3 endPosition;
    public Vector3 centerPosition;
    public Vector3 direction;

    public Vector3 planeN;
    public float planeD;
    public float length;
    public bool[] occupySection;
    public bool isOccupy;
    public bool useTmpPosition;
    public Vector3 tmpStartPosition;
    public Vector3 tmpEndPosition;
    public Vector3 tmpDirection;

    public bool changed;


    /// <summary>
    /// Must run after start and end are set and before any other member is used. For start (0,0,0)
    /// and end (4,0,0) it gives length 4, direction (1,0,0), planeN (0,0,-1) and planeD 0.
    /// </summary>
    public void Init() {
        centerPosition = (endPosition + startPosition) * 0.5f;
        direction = endPosition - startPosition;
        length = direction.magnitude;
        direction.Normalize();
        // planeN is the direction turned 90 degrees about the vertical axis, so the plane is
        // vertical and contains the segment.
        planeN = new Vector3(direction.z, 0, -direction.x);
        planeD = -Vector3.Dot(planeN, startPosition);
        occupySection = new bool[secetionNum];
        for (int i = 0; i < occupySection.Length; i++) {
            occupySection[i] = false;
        }
        useTmpPosition = false;
        changed = false;
    }

    private void InitOccupySection() {
        for (int i = 0; i < occupySection.Length; i++) {
            occupySection[i] = false;
        }
    }

    /// <summary>
    /// Section 2 with randomT 0.5 gives t = 2.5 / 4 = 0.625, so the point lies 62.5 percent of the
    /// way from startPosition.
    /// </summary>
    public Vector3 GetTargetPosition(int startSectionIndex, float randomT) {
        float t = (startSectionIndex + randomT) * 1.0f / secetionNum;
        return Vector3.Lerp(startPosition, endPosition, t);
    }

    public Vector3 GetTargetPosition(float randomT) {
        return Vector3.Lerp(startPosition, endPosition, randomT);
    }

    public void Update(List<ObstacleRegion> ors) {
    }

    /// <summary>
    /// Marks each quarter that overlaps the open interval (sT, eT); sT 0.3 and eT 0.6 mark sections
    /// 1 and 2. isOccupy is set once all four are marked and is not cleared here.
    /// </summary>
    private void SetOccupySection(float sT, float eT) {
        int num = 0;
        for (int i = 0; i < occupySection.Length; i++) {
            if ((i + 1) * 0.25f > sT && i * 0.25f < eT) {
                occupySection[i] = true;
            }
            if (occupySection[i]) {
                num++;
            }
        }
        if (num == secetionNum) {
            isOccupy = true;
        }
    }

    public void CheckTargetValidate(NavigationInfo ni, Transform transform) {
    }

    public int GetStartSectionIndex(Vector3 moveDir) {
        float sinDA = Vector3.Dot(moveDir, direction);
        int secIndex = 0;
        if (sinDA < -0.7f) {
            secIndex = 0;
        } else if (sinDA >= -0.7f && sinDA < 0) {
            secIndex = 1;
        } else if (sinDA >= 0 && sinDA < 0.7f) {
            secIndex = 2;
        } else {
            secIndex = 3;
        }
        return secIndex;
    }

    /**
     * 获得targetPosition和curSelectSectionIndex和curSelectSection_t
     * @param ni
     * 
     */
    public void GetTarget(NavigationInfo ni, Vector3 moveDir, Transform transform) {
        int startSecIndex = GetStartSectionIndex(moveDir);
        // The start section is random, and the loop walks forward cyclically to the first free
        // section. If all four sections are occupied, the target keeps its previous value.
        startSecIndex = Random.Range(0, secetionNum);

        for (int i = 0, secIndex = startSecIndex; i < secetionNum; i++) {
            if (!occupySection[secIndex % secetionNum]) {
                ni.curSelectSectionIndex = secIndex % secetionNum;
                ni.curSelectSection_t = Random.Range(0f, 1f);
                ni.targetPosition = GetTargetPosition(secIndex % secetionNum, ni.curSelectSection_t);
                ni.targetPosition.y = transform.position.y;
                break;
            }
            secIndex++;
        }

        ni.midTargetPosition = ni.targetPosition;
        ni.useMidTarget = false;
    }


    public OnLinePlaneState GetOnLinePlaneState(Vector3 position) {
        if (Vector3.Dot(planeN, position) + planeD >= 0) {
            return OnLinePlaneState.FRONT;
        } else {
            return OnLinePlaneState.BACK;
        }

    }

    public float GetDstToLinePanle(Vector3 position) {
        // This is the true distance only when planeN has unit length, which holds when direction
        // has no vertical part.
        return Mathf.Abs(Vector3.Dot(planeN, position) + planeD);
    }


}
