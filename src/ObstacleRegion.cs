/*
 * Stores an obstacle's ground footprint in xz coordinates and plans a way around it. SetPots
 * supplies the footprint, a padded copy and a bounding rectangle. A five-node distance matrix
 * links node 0, which is the start as source and the end as target, with the four corners.
 * UpdateValidate marks corners taken by other regions. GetBestPot fills in the start and end
 * distances, cuts off taken corners, and returns the padded corner to head for, either directly or
 * through Dijkstra.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * 障碍物区域，主要是function（没写函数传入谁，得到obstacle的foot print，功能）。还有对应的ground等数据
 */
public class ObstacleRegion {
    private const int NUM = 4;
    const int Count = 5;
    const int startPrev = -1;

    /// <summary>
    /// Dijkstra writes the path here backwards from the last index; -1 marks the start.
    /// </summary>
    public int[] pathId = new int[Count];
    private int[] prev = new int[Count];
    private float[] dist = new float[Count];
    /// <summary>
    /// Distance matrix: row 0 holds start-to-corner distances and column 0 corner-to-end distances.
    /// Rows and columns 1 to 4 are the corners pots[0] to pots[3]. Infinity means there is no
    /// direct edge.
    /// </summary>
    public float[][] state = new float[Count][];
    private bool[] flag = new bool[Count];
    /**
     * Obstacle的四个角的顶点
     */
    public Vector2[] pots = new Vector2[NUM];
    /// <summary>
    /// The footprint padded outward; waypoints returned by GetBestPot come from here.
    /// </summary>
    public Vector2[] extendPots = new Vector2[NUM];
    /// <summary>
    /// Axis-aligned bounds of extendPots, where index 0 is the minimum and index 2 the maximum
    /// corner.
    /// </summary>
    public Vector2[] fastRectanglePots = new Vector2[NUM];
    public GameObject obstacle;
    public GameObject ground;
    public float y;
    public Vector3 size;
    /**
     * Obstacle的四条边是否能被跨越
     */
    public bool canThrough;
    /// <summary>
    /// For each corner, this holds another region whose footprint covers this region's padded
    /// corner, or null. It is filled by UpdateValidate.
    /// </summary>
    public ObstacleRegion[] occupiedOR;

    private Vector2 tmp;
    private Vector2 tmp_start;
    private Vector2 tmp_end;

    /**
     * canThrough带路障对象Arch参数，
     */
    public ObstacleRegion(GameObject obstacle, bool canThrough) {
        this.obstacle = obstacle;
        this.canThrough = canThrough;
        for (int i = 0; i < state.Length; i++) {
            state[i] = new float[Count];
        }
        occupiedOR = new ObstacleRegion[NUM];
    }

    /**
     * 设置四个角的顶点
     */
    public void SetPots(Vector3[] pots, Vector3[] extendPots, Vector3[] rectanglePots) {
        y = pots[0].y;
        for (int i = 0; i < NUM; i++) {
            this.pots[i].Set(pots[i].x, pots[i].z);
            this.extendPots[i].Set(extendPots[i].x, extendPots[i].z);
            fastRectanglePots[i].Set(rectanglePots[i].x, rectanglePots[i].z);
        }
        float dst01 = Vector2.Distance(this.pots[0], this.pots[1]);
        float dst12 = Vector2.Distance(this.pots[1], this.pots[2]);
        float dst23 = Vector2.Distance(this.pots[2], this.pots[3]);
        float dst30 = Vector2.Distance(this.pots[3], this.pots[0]);

        // Adjacent corners connect by edge length, and the diagonals 1-3 and 2-4 are infinite, so
        // a path must go around the outline.
        state[1][1] = 0;
        state[1][2] = dst01;
        state[1][3] = float.PositiveInfinity;//这两条边不能通过
        state[1][4] = dst30;

        state[2][1] = dst01;
        state[2][2] = 0;
        state[2][3] = dst12;
        state[2][4] = float.PositiveInfinity;

        state[3][1] = float.PositiveInfinity;
        state[3][2] = dst12;
        state[3][3] = 0;
        state[3][4] = dst23;

        state[4][1] = dst30;
        state[4][2] = float.PositiveInfinity;
        state[4][3] = dst23;
        state[4][4] = 0;
    }

    /**
     * 获得最佳的绕行点，根据start的位置来计算end点可到达的位置变量。
     */
    public void GetBestPot(Vector3 start, Vector3 end, ref Vector3 middleTarget) {
        // When the obstacle is passable and its padded outline already contains start,
        // middleTarget is left unchanged.
        if (canThrough) {
            if (IsInside_ExtendPotsQuadrangle(start)) {
                return;
            }
        }

        GetArriveState(start, end);
        int i = -1;
        for (int j = 1; j < Count; j++) {
            // Before Dijkstra runs, the first corner with finite edges both from start and to end
            // wins, and middleTarget's y becomes 0.
            if (state[0][j] < float.PositiveInfinity && state[j][0] < float.PositiveInfinity) {//说明目标不在障碍物区域
                i = j - 1;//j=1=>i=0 
                middleTarget.Set(extendPots[i].x, 0, extendPots[i].y);
                return;
            }
        }
        // Otherwise the first corner on the shortest path is used. A result of -1 means the end
        // was unreachable, and middleTarget is then left unchanged.
        i = Dijkstra(prev, dist, Count);
        if (i > 0 && i < Count) {

            middleTarget.Set(extendPots[i - 1].x, 0, extendPots[i - 1].y);
            return;
        }
    }

    /**
     * 给出某个start点，end点能够到达的障碍物区域的点。主要是根据这些值，算出相应的路上点，从而绕过障碍物
     */
    public void GetArriveState(Vector3 start, Vector3 end) {
        tmp_start.Set(start.x, start.z);
        tmp_end.Set(end.x, end.z);

        // A straight line from a point to a corner that crosses more than two footprint edges is
        // treated as blocked and given infinity.
        float dst_start0 = (IntersectNum_Pots(tmp_start, pots[0]) > 2) ? float.PositiveInfinity : Vector2.Distance(tmp_start, pots[0]);
        float dst_start1 = (IntersectNum_Pots(tmp_start, pots[1]) > 2) ? float.PositiveInfinity : Vector2.Distance(tmp_start, pots[1]);
        float dst_start2 = (IntersectNum_Pots(tmp_start, pots[2]) > 2) ? float.PositiveInfinity : Vector2.Distance(tmp_start, pots[2]);
        float dst_start3 = (IntersectNum_Pots(tmp_start, pots[3]) > 2) ? float.PositiveInfinity : Vector2.Distance(tmp_start, pots[3]);

        float dst_end0 = (IntersectNum_Pots(tmp_end, pots[0]) > 2) ? float.PositiveInfinity : Vector2.Distance(tmp_end, pots[0]);
        float dst_end1 = (IntersectNum_Pots(tmp_end, pots[1]) > 2) ? float.PositiveInfinity : Vector2.Distance(tmp_end, pots[1]);
        float dst_end2 = (IntersectNum_Pots(tmp_end, pots[2]) > 2) ? float.PositiveInfinity : Vector2.Distance(tmp_end, pots[2]);
        float dst_end3 = (IntersectNum_Pots(tmp_end, pots[3]) > 2) ? float.PositiveInfinity : Vector2.Distance(tmp_end, pots[3]);

        state[0][0] = float.PositiveInfinity;
        state[0][1] = dst_start0;
        state[0][2] = dst_start1;
        state[0][3] = dst_start2;
        state[0][4] = dst_start3;

        state[1][0] = dst_end0;
        state[2][0] = dst_end1;
        state[3][0] = dst_end2;
        state[4][0] = dst_end3;
        // For each corner occupied by another region, every edge into and out of it becomes
        // infinite, except its own diagonal entry.
        for (int i = 0; i < Count; i++) {
            for (int j = 0; j < NUM; j++) {
                if (occupiedOR[j] != null) {
                    if (i != j + 1) {
                        state[i][j + 1] = float.PositiveInfinity;
                        state[j + 1][i] = float.PositiveInfinity;
                    }
                }
            }
        }
    }

    /**
     * Dijkstra算法求解路径：
     *
        *        prev：存放对应顶点的前一个顶点
        *        dist: 存放起始点到当前顶点的最短距离值
     *
    */
    public int Dijkstra(int[] prev, float[] dist, int count) {
        int i, j, k;
        for (i = 0; i < count; i++) {
            flag[i] = false;
            prev[i] = startPrev;
            // Initial distances are the start row; dist[0] is infinity because state[0][0] is.
            dist[i] = state[0][i];
            pathId[i] = -1;
        }
        k = 0;
        for (i = 0; i < count; i++) {
            float min = float.PositiveInfinity;
            for (j = 0; j < count; j++) {
                if (!flag[j] && dist[j] < min) {
                    min = dist[j];
                    k = j;
                }
            }

            flag[k] = true;
            for (j = 0; j < count; j++) {
                float temp = (state[k][j] == float.PositiveInfinity) ? float.PositiveInfinity : (min + state[k][j]);
                if (!flag[j] && (temp < dist[j])) {
                    dist[j] = temp;
                    prev[j] = k; //记录从当前顶点寻找到下一个顶点的前一个顶点的位置
                }
            }
        }


        int pre = -1;
        int tmp_prev = -1;
        int tmp_prev_no = 0;
        // Walks prev back from node 0, the end, writing pathId from its last slot, and returns the
        // corner just after the start. For the path start, 2, 3, end: prev[0] is 3, prev[3] is 2
        // and prev[2] is -1, so pathId[4] is 3, pathId[3] is 2, pathId[2] is -1, and 2 is
        // returned. If prev[0] is -1, the result is -1.
        for (int l = 0; l < count; l++) {
            tmp_prev = prev[tmp_prev_no];
            if (tmp_prev >= startPrev) {
                pathId[pathId.Length - l - 1] = tmp_prev;	
                if(tmp_prev == -1){
                    if(l > 0) pre = pathId[pathId.Length-l];	
                    break;
                }
            }
            tmp_prev_no = tmp_prev;
        }
        return pre;
    }

    /**
     * 起点和末点之间点相交与Obstacle四条边的交点数
     */
    public int IntersectNum_Pots(Vector2 start, Vector2 end) {
        int num=0;
        for (int i = 0; i < NUM; i++) {
            // Edge i runs from pots[i] to pots[i+1], wrapping back to pots[0].
            if (MathUtil.LineIntersect2D(start, end, pots[i], pots[(i + 1) % NUM])) {
                num++;
            }
        }
        return num;
    }

    /**
     * 判断距离start，end相交于扩后的Obstacle的最近交点nearestIntersect（无交点则不赋值）是否在里面
     */
    public bool IsIntersect_ExtendPots(Vector2 start, Vector2 end, ref Vector2 nearestIntersect) {
        Vector2 tmp_Intersect = Vector3.zero;
        int num = 0;
        for (int i = 0; i < NUM; i++) {
            if (MathUtil.LineIntersection2D(start, end, extendPots[i], extendPots[(i + 1) % NUM], ref nearestIntersect)) {
                // On the first crossing, a start inside the padded outline returns true at once.
                // Otherwise a second, distinct crossing is needed, and nearestIntersect then keeps
                // whichever of the two lies nearer start. A single crossing from outside returns
                // false.
                if (num == 0) {
                    num++;
                    tmp_Intersect.Set(nearestIntersect.x, nearestIntersect.y);
                    if (IsInside_ExtendPotsQuadrangle(start)) {
                        return true;
                    }
                } else {
                    if (tmp_Intersect != nearestIntersect) {//if there have more than one points,then need to select the near one.
                        num++;
                        if (Vector3.Distance(tmp_Intersect, start) < Vector3.Distance(nearestIntersect, start)) {
                            nearestIntersect = tmp_Intersect;
                        }
                    }
                    if (num == 2) {
                        return true;
                    }
                }
            }
        }
        return false;
    }

    public bool IsIntersect_ExtendPots(Vector3 start, Vector3 end, ref Vector2 nearestIntersect) {
        tmp_start.Set(start.x, start.z);
        tmp_end.Set(end.x, end.z);
        return IsIntersect_ExtendPots(tmp_start, tmp_end, ref nearestIntersect);
    }

    public bool IsInside_PotsQuadrangle(Vector3 pot) {
        tmp.Set(pot.x, pot.z);
        return MathUtil.pInQuadrangle(pots, tmp);
    }

    public bool IsInside_PotsQuadrangle(Vector2 pot) {
        return MathUtil.pInQuadrangle(pots, pot);
    }

    public bool IsInside_ExtendPotsQuadrangle(Vector3 pot) {
        tmp.Set(pot.x, pot.z);
        return MathUtil.pInQuadrangle(extendPots, tmp);
    }

    public bool IsInside_ExtendPotsQuadrangle(Vector2 pot) {
        return MathUtil.pInQuadrangle(extendPots, pot);
    }

    public bool IsAnimal() {
        if (obstacle.tag == "Animal") {
            return true;
        }
        return false;
    }

    /**
     * 快速相交测试是否两个OR相交
     */
    public bool FastIntersectTest(ObstacleRegion or) {
        // Passing the other rectangle's minimum and maximum corners as a segment turns this into
        // an overlap test of the two rectangles.
        return FastIntersectTest(or.fastRectanglePots[0], or.fastRectanglePots[2]);
    }

    /**
     * 快速测试两个矩形相交
     */
    public bool FastIntersectTest(Vector3 start, Vector3 end) {
        tmp_start.Set(start.x, start.z);
        tmp_end.Set(end.x, end.z);
        return FastIntersectTest(tmp_start, tmp_end);
    }
    public bool FastIntersectTest(Vector2 start, Vector2 end) {
        float min_x = Mathf.Min(start.x, end.x);
        float max_x = Mathf.Max(start.x, end.x);
        float min_z = Mathf.Min(start.y, end.y);
        float max_z = Mathf.Max(start.y, end.y);
        // The comparisons are strict, so rectangles that only touch do not count. For example,
        // with this region spanning x 0 to 2, a segment from x 2 to 5 fails.
        if (fastRectanglePots[0].x < max_x && fastRectanglePots[2].x > min_x && fastRectanglePots[0].y < max_z && fastRectanglePots[2].y > min_z) {
            return true;
        }
        return false;

    }


    /**
     * 获得所占位置的OR的验证。
     */
    public void UpdateValidate(List<ObstacleRegion> ors) {
        for (int i = 0; i < NUM; i++) {
            occupiedOR[i] = null;
        }
        ObstacleRegion or=null;
        for (int j = 0; j < ors.Count; j++) {
            or = ors[j];
            // Animals neither occupy nor get occupied, and regions without ground are skipped. For
            // each other region, only the first padded corner found inside its footprint is
            // recorded, and a later region can overwrite the same slot.
            if (or != this && or.ground != null && !or.IsAnimal() && !IsAnimal() && FastIntersectTest(or)) {
                for (int i = 0; i < extendPots.Length; i++) {
                    if (or.IsInside_PotsQuadrangle(extendPots[i])) {
                        occupiedOR[i] = or;
                        break;
                    }
                }
            }
        }
    }

}
