/*
 * Counts a delay frame by frame and fires a callback when it expires. The shared instance from
 * Instance() owns a pool of further DelayEvent objects, which callers obtain, configure, tick with
 * Update until it returns true, and then free.
 */
using UnityEngine;

public class DelayEvent : IPoolable
{
    private static DelayEvent g_Instance;

    public ObjectPool<DelayEvent> pools;

    public delegate void Delegate_DelayHandle();
    public Delegate_DelayHandle OnDelay;

    private float time;
    public float delayTime;
    public bool ignoreTimeScale = true;

    public DelayEvent()
    {
        InitPools();
    }

    /// <summary>
    /// Pooled objects come from this constructor, so they get no pool of their own; only the shared
    /// instance has one.
    /// </summary>
    private DelayEvent(float delayTime)
    {
        this.delayTime = delayTime;
    }

    public static DelayEvent Instance()
    {
        if (g_Instance == null)
        {
            g_Instance = new DelayEvent();
        }
        return g_Instance;
    }

    public void InitPools()
    {
        pools = new ObjectPool<DelayEvent>(10, 5);
        pools.NewObject = NewDelayEvent;
        pools.Init();
    }

    private DelayEvent NewDelayEvent()
    {
        return new DelayEvent(0);
    }

    /// <summary>
    /// 计时，时间到了执行回调并返回true
    /// </summary>
    public bool Update()
    {
        float deltaTime = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
        // Time is checked before it is advanced, so the callback runs on the first call after the
        // accumulated time reaches delayTime. With delayTime 0 it runs on the first call, and it
        // fires again on every later call until the caller stops ticking it.
        if (time >= delayTime)
        {
            if (OnDelay != null)
            {
                OnDelay();
            }
            return true;
        }

        time += deltaTime;
        return false;
    }

    public void IDestory()
    {
    }

    public void IReset()
    {
        time = 0;
        delayTime = 0;
        ignoreTimeScale = true;
    }
}
