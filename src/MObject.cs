/*
 * Mirrors a scene object's id, position, scale and rotation as MVector3 values. Each accessor
 * fills a cached Vector3 field and returns it, so as a struct the caller gets a copy.
 */
using UnityEngine;
/**
 * 游戏内物体与unity物体一一对应，以独立于unity的方式记录下物体的信息
 */
public class MObject {
	/** 记录物体的标识符 */
	public int id;
	public MVector3 position = new MVector3();
	public MVector3 scale = new MVector3();
	public MVector3 rotate = new MVector3();
	private Vector3 m_position;
	private Vector3 m_scale;
	private Vector3 m_rotate;
	public Vector3 Position()
	{
		m_position.Set(position.X(),position.Y(),position.Z());
		return m_position;
	}
	public Vector3 Scale()
	{
		m_scale.Set(scale.X(),scale.Y(),scale.Z());
		return m_scale;
	}
	public Vector3 Rotate()
	{
		m_rotate.Set(rotate.X(),rotate.Y(),rotate.Z());
		return m_rotate;
	}
}
