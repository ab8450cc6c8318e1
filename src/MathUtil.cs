/*
 * Math helpers: signed angles and turns about the up axis (degrees), random picks by probability and in
 * a cone, 2D segment and quadrangle tests on the XZ plane, and the clock: seconds, ticks, time strings
 * and the new-day check.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public static class MathUtil
{
	static readonly DateTime epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

	/// <summary>
	/// dirA到dirB绕axis的有符号角度(度), 两者先投影到axis的垂面上
	/// </summary>
	public static float AngleAroundAxis(Vector3 dirA, Vector3 dirB, Vector3 axis)
	{
		axis = axis.normalized;
		dirA = dirA - axis * Vector3.Dot(dirA, axis);
		dirB = dirB - axis * Vector3.Dot(dirB, axis);
		float angle = Vector3.Angle(dirA, dirB);
		return Vector3.Dot(axis, Vector3.Cross(dirA, dirB)) < 0 ? -angle : angle;
	}

	/// <summary>
	/// 绕up轴旋转, 正角度为逆时针(从上往下看, 向左转)
	/// </summary>
	public static Vector3 RotateOnUp(Vector3 dir, float angle)
	{
		return Quaternion.AngleAxis(-angle, Vector3.up) * dir;
	}

	/// <summary>
	/// 角度(度)规范到 (-180, 180]
	/// </summary>
	public static float ClampAngleInPI(float angle)
	{
		while (angle > 180f) angle -= 360f;
		while (angle <= -180f) angle += 360f;
		return angle;
	}

	/// <summary>
	/// 以probability的概率返回true
	/// </summary>
	public static bool IndependentProbability(float probability)
	{
		return Random.Range(0f, 1f) < probability;
	}

	/// <summary>
	/// 按各项的概率(权重, 不必和为1)随机选一项, 返回其下标
	/// </summary>
	public static int getRandomByProbability(float[] probabilitys)
	{
		float sum = 0;
		for (int i = 0; i < probabilitys.Length; i++) sum += probabilitys[i];
		float r = Random.Range(0f, sum);
		float acc = 0;
		for (int i = 0; i < probabilitys.Length; i++) {
			acc += probabilitys[i];
			if (r < acc) return i;
		}
		return probabilitys.Length - 1;
	}

	/// <summary>
	/// 圆锥内的随机单位方向: 锥顶apex, 轴dir, 高height, 底面半径radius
	/// </summary>
	public static Vector3 GetRandomDirInCone(Vector3 apex, Vector3 dir, float height, float radius)
	{
		Vector3 axis = dir.normalized;
		Vector3 side = Vector3.Cross(axis, Vector3.up);
		if (side.sqrMagnitude < 0.0001f) side = Vector3.Cross(axis, Vector3.forward);
		side = Quaternion.AngleAxis(Random.Range(0f, 360f), axis) * side.normalized;
		Vector3 pot = apex + axis * height + side * (radius * Mathf.Sqrt(Random.Range(0f, 1f)));
		return (pot - apex).normalized;
	}

	static float Cross(Vector2 a, Vector2 b)
	{
		return a.x * b.y - a.y * b.x;
	}

	/// <summary>
	/// 线段p1p2与线段p3p4是否相交(平行不算)
	/// </summary>
	public static bool LineIntersect2D(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4)
	{
		Vector2 intersection = Vector2.zero;
		return LineIntersection2D(p1, p2, p3, p4, ref intersection);
	}

	/// <summary>
	/// 线段p1p2与线段p3p4相交时返回true并给出交点, 否则不改intersection
	/// </summary>
	public static bool LineIntersection2D(Vector2 p1, Vector2 p2, Vector2 p3, Vector2 p4, ref Vector2 intersection)
	{
		Vector2 d1 = p2 - p1, d2 = p4 - p3, d3 = p3 - p1;
		float denom = Cross(d1, d2);
		if (denom == 0) return false;
		float t = Cross(d3, d2) / denom;
		float u = Cross(d3, d1) / denom;
		if (t < 0 || t > 1 || u < 0 || u > 1) return false;
		intersection = p1 + d1 * t;
		return true;
	}

	/// <summary>
	/// 点p是否在凸四边形pots之内(含边上), 顶点顺时针逆时针均可
	/// </summary>
	public static bool pInQuadrangle(Vector2[] pots, Vector2 p)
	{
		bool hasPositive = false, hasNegative = false;
		for (int i = 0; i < pots.Length; i++) {
			float c = Cross(pots[(i + 1) % pots.Length] - pots[i], p - pots[i]);
			if (c > 0) hasPositive = true;
			if (c < 0) hasNegative = true;
		}
		return !(hasPositive && hasNegative);
	}

	/// <summary>
	/// 当前时间, 秒(1970起)
	/// </summary>
	public static long GetCurSecondTime()
	{
		return (DateTime.UtcNow.Ticks - epoch.Ticks) / TimeSpan.TicksPerSecond;
	}

	/// <summary>
	/// 秒(1970起, 如在线时间)转为本地时间的ticks
	/// </summary>
	public static long GetTicksBySecond(long second)
	{
		return epoch.AddSeconds(second).ToLocalTime().Ticks;
	}

	/// <summary>
	/// ticks所在的日期是否比lastTicks的日期新
	/// </summary>
	public static bool CheckNewDay(long curTicks, long lastTicks)
	{
		return new DateTime(curTicks).Date > new DateTime(lastTicks).Date;
	}

	/// <summary>
	/// 秒 -> "hh:mm:ss"
	/// </summary>
	public static string GetTimeString_hms(long second)
	{
		return string.Format("{0:D2}:{1:D2}:{2:D2}", second / 3600, second % 3600 / 60, second % 60);
	}

	/// <summary>
	/// 秒 -> "mm:ss"
	/// </summary>
	public static string GetTimeString_ms(float time)
	{
		int second = (int)time;
		return string.Format("{0:D2}:{1:D2}", second / 60, second % 60);
	}
}
