/*
 * Holds the shared static navigation state: the ring of track lines, the registered obstacle
 * regions and a dirty flag. Obstacle monitors register their regions and call Invalidate when they
 * move. Update then recomputes each region's occupied corners once, until the next invalidation.
 * Other helpers measure progress around the closed ring of lines, find which gap of the ring holds
 * a point, and test a path against obstacles on the navigator's own ground.
 */
using UnityEngine;
using System.Collections.Generic;

public class Navigation {
    /**
     * 线条个数，nav entity的个数。
     */
    public static int lineCount;
    public static Line[] lines;
    public static List<ObstacleRegion> obstacleRegions;
    public static bool validate;
    public static float[] trackLenghts;
    /// <summary>
    /// Index of the line where a lap starts; InitTrackLengths and GetPreCirclePrecent measure from
    /// it.
    /// </summary>
    public static int startLineIndex = 0;

    /// <summary>
    /// Fills trackLenghts[i] with the distance from line i's center around the ring back to the
    /// start line's center. Each segment between consecutive centers is added to every line already
    /// visited. With three lines, start 0 and segments of 2, 3 and 4, the result is 9, 7 and 4, so
    /// the start entry holds the full lap.
    /// </summary>
    public static void InitTrackLengths(){
        if(trackLenghts==null){
            trackLenghts = new float[lineCount];
        }else{
            if(trackLenghts.Length != lineCount){
                trackLenghts = new float[lineCount];	
            }
        }

        for(int i=0;i<trackLenghts.Length;i++){
            trackLenghts[i] = 0;	
        }
        float dst = 0;
        int lineCounter = 0;
        int startLine = 0;
        int endLine = 0;
        int startIndex = startLineIndex;
        while(lineCounter<lineCount){
            startLine = startIndex%lineCount;
            endLine = (startLine+1)%lineCount;
            dst = Vector3.Distance(lines[endLine].centerPosition,lines[startLine].centerPosition);
            for(int j=0;j<lineCounter+1;j++){
                int index = (startLineIndex+j)%lineCount;
                trackLenghts[index]+=dst;
            }
            lineCounter++;
            startIndex++;
        }
    }

    /**
	 * 计算通过几个线条之后到下一个线条的百分比。
	 */
    public static float GetPreCirclePrecent(int curRegionNo,float toNextNoDst,Animal animal){
        // Returns the fraction of a lap already done. The remaining distance is the next line's
        // remaining length plus toNextNoDst. With lengths 9, 7 and 4, curRegionNo 0 and
        // toNextNoDst 1, this gives 1 - 8/9, about 0.11. When the next line is the start line,
        // only toNextNoDst remains.
        float allLength = trackLenghts[startLineIndex];
        int nextRegionNo = (curRegionNo + 1) % lineCount;
        float preLength = trackLenghts[nextRegionNo]+toNextNoDst;
        if(nextRegionNo == startLineIndex)
            preLength = toNextNoDst;
        return 1-(preLength)/allLength;
    }

    public static void Invalidate() {
        validate = false;
    }

    public static void Update() {
        // Skips all work until Invalidate clears the flag.
        if (validate == true) {
            return;
        }
        for (int i = 0; i < obstacleRegions.Count; i++) {
            obstacleRegions[i].UpdateValidate(obstacleRegions);
        }
        for (int i = 0; i < lines.Length; i++) {
            lines[i].Update(obstacleRegions);
        }
        //save some resource,don't set validate=true unless need to update obstacleRegions
        validate = true;
    }

    public static void UpdateLineInfo(ObstacleRegion obstaclePoint) {
    }

    public static void AddObstacleRegion(ObstacleRegion obstaclePoint) {
        // The list is created lazily, and a region already in it is ignored.
        if (obstacleRegions == null) {
            obstacleRegions = new List<ObstacleRegion>();
        }
        if (obstacleRegions.Contains(obstaclePoint)) {
            return;
        }
        obstacleRegions.Add(obstaclePoint);
    }

    public static void RemoveObstacleRegion(ObstacleRegion obstacleRegion) {
        if (obstacleRegion == null) {
            return;
        }
        Debug.Log("remove result=" + obstacleRegions.Remove(obstacleRegion));
    }

    public static void Clear() {
        // Setting validate to true keeps Update from touching the lists after they are dropped.
        validate = true;
        lines = null;
        obstacleRegions.Clear();
        obstacleRegions = null;
    }

    public static void RelaseObject() {
        validate = true;
        if (obstacleRegions != null) obstacleRegions.Clear();
        obstacleRegions = null;
    }

    /**
     * 返回最近的相交的ObstacleRegion
     * @param start
     * @param end
     * @param navigationInfo
     * @return 
     * 
     */
    public static ObstacleRegion GetNeastIntersectObstacleRegion(Vector3 start, Vector3 end, NavigationInfo navigationInfo) {
        ObstacleRegion or=null;
        ObstacleRegion result=null;
        Vector2 nearestIntersect = Vector3.zero;
        float preDis = 0;
        for (int i = 0; i < obstacleRegions.Count; i++) {
            or = obstacleRegions[i];
            // Only regions on the same ground object as the navigator's own region are considered,
            // and its own obstacle is excluded. The cheap bounding-rectangle test runs before the
            // exact padded-outline test. selfObstacleRegin must be set.
            if (navigationInfo.selfObstacleRegin.ground == or.ground &&
                navigationInfo.selfObstacleRegin.obstacle != or.obstacle &&
                or.FastIntersectTest(start,end) && or.IsIntersect_ExtendPots(start, end, ref nearestIntersect)) {
                if (result == null) {
                    result = or;
                    // This is the squared distance in the xz plane; nearestIntersect stores world
                    // z in its y component. Null is returned when nothing is hit.
                    preDis = (start.x - nearestIntersect.x) * (start.x - nearestIntersect.x) + (start.z - nearestIntersect.y) * (start.z - nearestIntersect.y);
                } else {
                    float dis = (start.x - nearestIntersect.x) * (start.x - nearestIntersect.x) + (start.z - nearestIntersect.y) * (start.z - nearestIntersect.y);
                    if (dis < preDis) {
                        result = or;
                        preDis = dis;
                    }
                }
            }
        }
        return result;
    }

    /**
     * 相交测试，到终点的路径上是否有mapblock挡板
     * @param start
     * @param end
     * @param navigationInfo
     * @return 
     * 
     */
    public static bool IsIntersectObstacleRegion(Vector3 start, Vector3 end, NavigationInfo navigationInfo) {
        ObstacleRegion or=null;
        Vector2 nearestIntersect = Vector3.zero;
        for (int i = 0; i < obstacleRegions.Count; i++) {
            or = obstacleRegions[i];
            if (navigationInfo.selfObstacleRegin.ground == or.ground &&
                navigationInfo.selfObstacleRegin.obstacle != or.obstacle &&
                or.FastIntersectTest(start,end) && or.IsIntersect_ExtendPots(start, end, ref nearestIntersect)) {
                return true;
            }
        }
        return false;
    }

    public static int GetInLineRegionNo(Vector3 pot) {
        int lineNo = -1;
        float pre=0;
        int startNo;
        int endNo;
        for (int i = 0; i < lineCount; i++) {
            startNo = i;
            endNo = (i + 1) % lineCount;
            // A point lies in the gap between line i and the next line when the two lines' planes
            // put it on different sides. If several gaps match, the one whose start line center is
            // nearest wins; -1 means no gap matched.
            if (lines[startNo].GetOnLinePlaneState(pot) != lines[endNo].GetOnLinePlaneState(pot)) {
                if (lineNo == -1) {
                    lineNo = startNo;
                    pre = Vector3.Distance(pot, lines[startNo].centerPosition);
                } else {
                    float dis = Vector3.Distance(pot, lines[startNo].centerPosition);
                    if (dis < pre) {
                        lineNo = startNo;
                        pre = dis;
                    }
                }
            }
        }
        if(lineNo==-1){
            Debug.Log("***** The region no is error! *****");	
        }
        return lineNo;
    }
}
