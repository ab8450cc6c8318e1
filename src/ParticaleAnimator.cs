/*
 * Steps a ParticleSystem by hand while Time.timeScale is 0, so that an effect started with Play
 * keeps animating for the given duration during a pause.
 */
using UnityEngine;

/// <summary>
/// 用于实现粒子播放的暂停与播放
/// 解决粒子在timeScale=0的时候不能工作的问题
/// 使用方式：替换ParticalSystem组件到该物体上
/// 或者创建一个ParticalSystem，然后添加此脚本
/// </summary>

public class ParticaleAnimator : MonoBehaviour
{
    ParticleSystem particle;
    float duration;
    bool isPlaying;
    float time;

    void Awake()
    {
        particle = GetComponent<ParticleSystem>();
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (!isPlaying)
            return;

        if (Time.timeScale == 0)
        {
            // Time.deltaTime is 0 while paused, so the step comes from NGUI's RealTime instead.
            float timeStep = RealTime.deltaTime;
            // time only advances while paused, and once it reaches duration, isPlaying clears.
            if (time < duration)
            {
                particle.Simulate(timeStep, true);
            }
            else
            {
                isPlaying = false;
            }
            time += timeStep;
        }
    }

    /// <summary>
    /// 暂停时继续播放动画
    /// </summary>
    public void Play(float duration)
    {
        this.duration = duration;
        isPlaying = true;
        time = 0;
    }


}
