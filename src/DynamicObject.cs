/*
 * Holds one pooled reward sprite and animates it while DynamicBonusEffect calls Update each frame.
 * After an optional delay the sprite becomes visible and bursts upward under gravity. An NGUI
 * TweenPosition then carries it to endPot while its scale eases toward endScale. isOver is set on
 * arrival, which tells the manager to credit addNum and pool the sprite; IReset hides and detaches
 * it for reuse.
 */
using UnityEngine;

/// <summary>奖励物体动画  物体对象信息</summary>
public class DynamicObject : IPoolable{
    public GameObject go;
    public float delayTime;
    public Vector3 startPot;
    public Vector3 endPot;
    public float time;
    public bool isShow;
    /// <summary>喷出动画是否结束</summary>
    public bool spawnOver;
    /// <summary>动画是否结束</summary>
    public bool isOver;
    public Vector3 velocity;
    public int addNum;
    public bool isScale = true;
    public Vector3 endScale = Vector3.one;
    public DynamicEffectType type;

    private Vector3 pot;
    /// <summary>spawn动画结束阀值</summary>
    public float spawnOverVy = -3f;
    /// <summary>喷出动画重力</summary>
    private float gravity = -10f;


    public DynamicObject() { }

    public DynamicObject(GameObject go)
    {
        this.go = go;
    }
    /// <summary>更新  DynamicBonusEffect.cs</summary>
    public void Update()
    {
        // With delayTime 0 the first call only adds time, because 0 > 0 is false; the sprite
        // appears and starts moving on the next call.
        if (!isShow)
        {
            if (time > delayTime)
            {
                isShow = true;
                go.SetActiveRecursively(true);
                _Update();
            }
            time += RealTime.deltaTime;
        }
        else
        {
            _Update();
        }
    }

    public virtual void _Update()
    {
        if (spawnOver)
        {
            UpdateTransformAndScale();
        }
        else
        {
            UpdateSpawn();
        }
    }

    /// <summary>更新spawn动画  奖励产生时喷出的动画</summary>
    private void UpdateSpawn()
    {
        //更新速度 -》更新位置
        velocity.y += (gravity * RealTime.deltaTime);

        // Gravity is applied to the velocity first and then the velocity moves the position. From
        // an upward speed of 4, the burst ends when the vertical speed falls below -3, after
        // (4+3)/10 = 0.7 s.
        pot = go.transform.position;
        pot += velocity * RealTime.deltaTime;
        go.transform.position = pot;
        if(velocity.y < spawnOverVy)
        {
            spawnOver = true;
            OpenTweenPosition();
        }
    }

    /// <summary>单个奖励物体开启动画</summary>
    public void OpenTweenPosition()
    {
        // The tween runs in world space from the current position, matching the world-space endPot
        // set at launch.
        TweenPosition tp = go.GetComponent<TweenPosition>();
        tp.worldSpace = true;
        tp.from = go.transform.position;
        tp.to = endPot;
        tp.ResetToBeginning();
        tp.enabled = true;
    }

    /// <summary>更新大小和坐标</summary>
    private void UpdateTransformAndScale()
    {
        // The sprite has arrived when the squared distance is under 0.01, that is within 0.1
        // units; the tween is then disabled so it stops writing the position.
        if (Vector3.SqrMagnitude(endPot - go.transform.position) < 0.01f)
        {
            isOver = true;
            go.GetComponent<TweenPosition>().enabled = false;
        }
        if (isScale)
        {
            go.transform.localScale = Vector3.Lerp(go.transform.localScale, endScale, RealTime.deltaTime*4);
        }
    }

    public void IReset()
    {
        _Reset();
    }

    /// <summary>
    /// Detaches and deactivates the sprite so it stays hidden outside any panel while pooled.
    /// addNum is not cleared here; it is set again at each launch.
    /// </summary>
    public virtual void _Reset()
    {
        go.transform.parent= null;
        go.SetActiveRecursively(false);
        delayTime = 0;
        startPot = Vector3.zero;
        endPot = Vector3.zero;
        time = 0;
        isShow = false;
        spawnOver = false;
        isOver = false;
        velocity = Vector3.zero;
        isScale = true;
        endScale = Vector3.one;
        type = DynamicEffectType.EMPTY;
        spawnOverVy = -3f;
    }

    /// <summary>
    /// Destroys the GameObject when there is one.
    /// </summary>
    public void IDestory()
    {
        if (go != null)
        {
            Object.Destroy(go);
        }
    }
}
