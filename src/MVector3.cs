/*
 * Holds doubles rounded to two decimals when set from a Vector3 (1.236 becomes 1.24); the
 * accessors narrow back to float.
 */
using UnityEngine;
/**
 * 游戏中涉及的三维数学计算大多依赖于三维向量
 */
public class MVector3{
	public double x;
	public double y;
	public double z;
	public float X()
	{
		return (float)x;
	}
	public float Y()
	{
		return (float)y;
	}
	public float Z()
	{
		return (float)z;
	}
	public void SetVector3(Vector3 v)
	{
		x = System.Math.Round(v.x,2);
		y = System.Math.Round(v.y,2);
		z = System.Math.Round(v.z,2);
	}
}
