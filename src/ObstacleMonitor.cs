/*
 * Keeps an obstacle's ground footprint up to date for navigation. Awake creates and registers an
 * ObstacleRegion and records the eight box corners relative to the object. On the first Update,
 * and whenever the object has moved, a downward raycast finds the ground. The box face turned most
 * toward the ground is then projected onto it, padded by extendSpan, bounded by an axis-aligned
 * rectangle and pushed into the region, after which Navigation is marked dirty.
 */
using UnityEngine;

public class ObstacleMonitor:MonoBehaviour{
    /// <summary>
    /// Unit edge directions of the footprint from corner 0, used for padding.
    /// </summary>
    private Vector3 v;
    private Vector3 h;
    /// <summary>
    /// Records which box face was chosen as the footprint, 0 to 5; it is set by
    /// ComputerOnGroundPoints.
    /// </summary>
    public int planeId;
    /// <summary>
    /// Copied into the region in Awake, so later changes do not reach it.
    /// </summary>
    public bool canThrough;
    private bool monitorOnce;
    public ObstacleRegion obstacleRegion;

    private Vector3 lastPostion;
    private Vector3 curPostion;
    /// <summary>
    /// Box corners relative to the position, along the object's own axes: indices 0 to 3 lie on top
    /// and 4 to 7 on the bottom.
    /// </summary>
    private Vector3[] pot = new Vector3[8];
    private Vector3[] planePots = new Vector3[4];
    private Vector3[] extendPots = new Vector3[4];
    private Vector3[] rectanglePots = new Vector3[4];
    //由高度化决定障碍物变为地面区域
    public float maxHeight = 5f;
    //计算腿下方的障碍物区域往外扩充的值
    public float extendSpan = 1f;


    private void InitPot() {
        Quaternion localRotation = transform.localRotation;
        Vector3 localScale = transform.localScale;
        // Rotation and scale are set to identity so the world bounds line up with the object's own
        // axes, and the corners can then go through TransformPoint. Both are restored afterwards
        // so the object keeps its pose.
        transform.localRotation = Quaternion.identity;
        transform.localScale = new Vector3(1, 1, 1);
        Vector3 pct=Vector3.zero;

        Bounds bounds = collider.bounds;

        Vector3 offset =bounds.center-transform.position;

        if (name == "Rake") {
            Debug.Log("bounds center=" + bounds.center + " bounds.extends=" + bounds.extents+" position="+transform.position);
        }

        // Each group of four runs +x+z, +x-z, -x-z, -x+z, so consecutive indices share an edge.
        pot[0] = new Vector3(offset.x + bounds.extents.x + pct.x, offset.y + bounds.extents.y + pct.y, offset.z + bounds.extents.z + pct.z);
        pot[1] = new Vector3(offset.x + bounds.extents.x + pct.x, offset.y + bounds.extents.y + pct.y, offset.z - bounds.extents.z - pct.z);
        pot[2] = new Vector3(offset.x - bounds.extents.x - pct.x, offset.y + bounds.extents.y + pct.y, offset.z - bounds.extents.z - pct.z);
        pot[3] = new Vector3(offset.x - bounds.extents.x - pct.x, offset.y + bounds.extents.y + pct.y, offset.z + bounds.extents.z + pct.z);

        pot[4] = new Vector3(offset.x + bounds.extents.x + pct.x, offset.y - bounds.extents.y - pct.y, offset.z + bounds.extents.z + pct.z);
        pot[5] = new Vector3(offset.x + bounds.extents.x + pct.x, offset.y - bounds.extents.y - pct.y, offset.z - bounds.extents.z - pct.z);
        pot[6] = new Vector3(offset.x - bounds.extents.x - pct.x, offset.y - bounds.extents.y - pct.y, offset.z - bounds.extents.z - pct.z);
        pot[7] = new Vector3(offset.x - bounds.extents.x - pct.x, offset.y - bounds.extents.y - pct.y, offset.z + bounds.extents.z + pct.z);
        transform.localRotation = localRotation;
        transform.localScale = localScale;

    }

    /**
     * 获得OR的planePots，extendPots和rectanglePots
     */
    private void ComputerOnGroundPoints(float y) {
        Vector3 u = this.transform.up;
        Vector3 r = this.transform.right;
        Vector3 f = this.transform.forward;

        float dotU = Vector3.Dot(u, Vector3.up);
        float dotR = Vector3.Dot(r, Vector3.up);
        float dotF = Vector3.Dot(f, Vector3.up);


        //把接近垂直于Up的平面作为放置在地上区域，先获得垂直于Up的平面
        int id = 0;
        // Finds the local axis most parallel to world up by the largest absolute dot product. On a
        // tie the earlier axis is kept, up before right and right before forward.
        if (Mathf.Abs(dotU) < Mathf.Abs(dotR)) {
            id = 1;
        }
        if (id == 0) {
            if (Mathf.Abs(dotU) < Mathf.Abs(dotF)) {
                id = 2;
            }
        } else if (id == 1) {
            if (Mathf.Abs(dotR) < Mathf.Abs(dotF)) {
                id = 2;
            }
        }

        if (id == 0) {
            // The face taken is the one whose normal points down. When up points upward this is
            // the bottom face (pots 4 to 7), otherwise the top face. The right and forward cases
            // pick between the -x and +x faces and between the -z and +z faces the same way.
            if (dotU > 0) {
                planePots[0] = pot[4];
                planePots[1] = pot[5];
                planePots[2] = pot[6];
                planePots[3] = pot[7];
                planeId = 0;
            } else {
                planePots[0] = pot[0];
                planePots[1] = pot[1];
                planePots[2] = pot[2];
                planePots[3] = pot[3];
                planeId = 1;
                planeId = 1;
            }
        } else if (id == 1) {
            if (dotR > 0) {
                planePots[0] = pot[2];
                planePots[1] = pot[6];
                planePots[2] = pot[7];
                planePots[3] = pot[3];
                planeId = 2;
            } else {
                planePots[0] = pot[0];
                planePots[1] = pot[4];
                planePots[2] = pot[5];
                planePots[3] = pot[1];
                planeId = 3;
            }
        } else if (id == 2) {
            if (dotF > 0) {
                planePots[0] = pot[1];
                planePots[1] = pot[5];
                planePots[2] = pot[6];
                planePots[3] = pot[2];
                planeId = 4;
            } else {
                planePots[0] = pot[3];
                planePots[1] = pot[7];
                planePots[2] = pot[4];
                planePots[3] = pot[0];
                planeId = 5;
            }
        }

        // Points are converted to world space before their height is overwritten with the ground
        // height y.
        ToWorldPoint();

        planePots[0].y = y;
        planePots[1].y = y;
        planePots[2].y = y;
        planePots[3].y = y;

        h = planePots[1] - planePots[0];
        h.Normalize();
        v = planePots[3] - planePots[0];
        v.Normalize();
        // Each corner moves outward along both edges by extendSpan. For corners (0,0), (2,0),
        // (2,2), (0,2) with extendSpan 1, h is (1,0), v is (0,1), and the padded corners are
        // (-1,-1), (3,-1), (3,3), (-1,3).
        extendPots[0] = planePots[0] + (-h - v) * extendSpan;
        extendPots[1] = planePots[1] + (h - v) * extendSpan;
        extendPots[2] = planePots[2] + (h + v) * extendSpan;
        extendPots[3] = planePots[3] + (-h + v) * extendSpan;

        float min_x=0;
        float max_x=0;
        float min_z=0;
        float max_z=0;
        for (int i = 0; i < extendPots.Length; i++) {
            if (i == 0) {
                min_x=max_x = extendPots[i].x;
                min_z=max_z = extendPots[i].z;
            } else {
                if (extendPots[i].x < min_x) {
                    min_x = extendPots[i].x;
                }
                if (extendPots[i].x > max_x) {
                    max_x = extendPots[i].x;	
                }
                if (extendPots[i].z < min_z) {
                    min_z = extendPots[i].z;	
                }
                if (extendPots[i].z > max_z) {
                    max_z = extendPots[i].z;	
                }
            }
        }
        // Ordered so that index 0 is the minimum corner and index 2 the maximum, which
        // ObstacleRegion.FastIntersectTest relies on.
        rectanglePots[0].Set(min_x, y, min_z);
        rectanglePots[1].Set(max_x, y, min_z);
        rectanglePots[2].Set(max_x, y, max_z);
        rectanglePots[3].Set(min_x, y, max_z);
    }

    private void ToWorldPoint() {
        planePots[0] = transform.TransformPoint(planePots[0]);
        planePots[1] = transform.TransformPoint(planePots[1]);
        planePots[2] = transform.TransformPoint(planePots[2]);
        planePots[3] = transform.TransformPoint(planePots[3]);
    }

    private void MonitorChange() {
        Vector3 originWorldPos = collider.bounds.center;
        Ray ray = new Ray(originWorldPos, Vector3.down);
        RaycastHit hit ;
        // The ray starts at the collider's bounds center and looks down at most maxHeight.
        bool collided = Physics.Raycast(ray, out hit, maxHeight);
        if (collided) {
            //把障碍物放到地上，才需要，否则不需要更新垂直方向的数值
            obstacleRegion.ground = hit.collider.gameObject;
            Bounds bounds = collider.bounds;
            obstacleRegion.size = bounds.size;
            ComputerOnGroundPoints(hit.point.y);
            obstacleRegion.SetPots(planePots, extendPots, rectanglePots);
        } else {
            obstacleRegion.ground = null;
        }
        Navigation.Invalidate();
    }

    private bool IsMove() {
        curPostion = transform.position;
        // lastPostion updates only when the move exceeds about 0.032 units (0.001 squared), so
        // slow drift accumulates until it crosses the threshold.
        if ((curPostion - lastPostion).sqrMagnitude > 0.001f) {
            lastPostion = curPostion;
            return true;
        }
        return false;
    }

    public ObstacleRegion GetObstacleRegion() {
        return obstacleRegion;
    }

    void Awake() {
        this.lastPostion = Vector3.zero;
        this.curPostion = Vector3.zero;
        obstacleRegion = new ObstacleRegion(gameObject, canThrough);
        Navigation.AddObstacleRegion(obstacleRegion);
        monitorOnce = false;
        InitPot();
    }

    void Start() {

    }

    void Update() {
        // The first frame always computes the footprint, even for an object that never moves.
        if (!monitorOnce) {
            monitorOnce = true;
            MonitorChange();
        } else if (IsMove()) {
            MonitorChange();
        }
        DrawDebug();
    }


    private void DrawDebug() {
        Debug.DrawLine(planePots[0], planePots[1]);
        Debug.DrawLine(planePots[0], planePots[3]);
        Debug.DrawLine(planePots[1], planePots[2]);
        Debug.DrawLine(planePots[2], planePots[3]);

        Debug.DrawLine(extendPots[0], extendPots[1]);
        Debug.DrawLine(extendPots[0], extendPots[3]);
        Debug.DrawLine(extendPots[1], extendPots[2]);
        Debug.DrawLine(extendPots[2], extendPots[3]);

        Debug.DrawLine(rectanglePots[0], rectanglePots[1]);
        Debug.DrawLine(rectanglePots[0], rectanglePots[3]);
        Debug.DrawLine(rectanglePots[1], rectanglePots[2]);
        Debug.DrawLine(rectanglePots[2], rectanglePots[3]);
    }
}
