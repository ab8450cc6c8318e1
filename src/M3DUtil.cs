/*
 * Shared 3D helpers: showing and hiding items, finding an object's named ancestor by the object names,
 * view-cone and box-bounds tests, and placing effects and list items. GetTrueName, IsTheChildOfParent and
 * IsInBoxColliderBounds_XZ are also extension methods.
 */
using UnityEngine;

public static class M3DUtil
{
	/// <summary>
	/// 设置item的可视属性; all: 连同子节点一起设置(SetActiveRecursively)
	/// </summary>
	public static void SetItemVisible(GameObject go, bool visible, bool all = true)
	{
		if (go.active == visible) {
			return;
		}
		if (all) {
			go.SetActiveRecursively(visible);
		} else {
			go.active = visible;
		}
	}

	public static void SetItemVisible(MonoBehaviour behavior, bool visible, bool all = true)
	{
		SetItemVisible(behavior.gameObject, visible, all);
	}

	/// <summary>
	/// 名字去掉 "(Clone)" 之类的后缀, 例如 "EnemyAttackShell_3(Clone)" -> "EnemyAttackShell_3"
	/// </summary>
	public static string GetTrueName(this string name)
	{
		int index = name.IndexOf('(');
		return (index < 0 ? name : name.Substring(0, index)).Trim();
	}

	/// <summary>
	/// 自身或祖先中名为parentName的对象, 没有则为null
	/// </summary>
	public static GameObject GetParentOfTheChild(Transform child, string parentName)
	{
		for (Transform tf = child; tf != null; tf = tf.parent) {
			if (tf.name == parentName) {
				return tf.gameObject;
			}
		}
		return null;
	}

	/// <summary>
	/// child是否在名为parentName的对象之下(不含自身)
	/// </summary>
	public static bool IsTheChildOfParent(this Transform child, string parentName)
	{
		return child.parent != null && GetParentOfTheChild(child.parent, parentName) != null;
	}

	public static Transform GetObjectParent(Transform tf)
	{
		return tf.root;
	}

	public static void DestoryAllChild(GameObject go)
	{
		Transform tf = go.transform;
		for (int i = tf.childCount - 1; i >= 0; i--) {
			Object.DestroyImmediate(tf.GetChild(i).gameObject);
		}
	}

	/// <summary>
	/// dir是否在forward的视角feildAngle(整个张角, 度)之内
	/// </summary>
	public static bool IsInViewFeild(Vector3 forward, Vector3 dir, float feildAngle)
	{
		return Vector3.Dot(dir.normalized, forward.normalized) > Mathf.Cos(feildAngle * 0.5f * Mathf.Deg2Rad);
	}

	public static bool IsInValidateAttackRange(Vector3 selfPot, Vector3 targetPot, float attackDst, Vector3 selfDir, Vector3 toTargetDir, float feildAngle)
	{
		return (targetPot - selfPot).sqrMagnitude <= attackDst * attackDst && IsInViewFeild(selfDir, toTargetDir, feildAngle);
	}

	/// <summary>
	/// 有非Kinematic的刚体
	/// </summary>
	public static bool IsNoKimematicRigidbody(GameObject go)
	{
		return go.rigidbody != null && !go.rigidbody.isKinematic;
	}

	/// <summary>
	/// from到to之间是否有layer中的物体挡着
	/// </summary>
	public static bool IsInteract(Vector3 from, Vector3 to, int layer)
	{
		RaycastHit hit;
		Vector3 dir = to - from;
		return Physics.Raycast(from, dir, out hit, dir.magnitude, layer);
	}

	public static void InitLocalTf(Transform tf)
	{
		tf.localPosition = Vector3.zero;
		tf.localRotation = Quaternion.identity;
		tf.localScale = Vector3.one;
	}

	public static bool IsInBoxColliderBounds(BoxCollider box, Vector3 pot)
	{
		return box.bounds.Contains(pot);
	}

	public static bool IsInBoxColliderBounds_XZ(this BoxCollider box, Vector3 pot)
	{
		Bounds bounds = box.bounds;
		return pot.x >= bounds.min.x && pot.x <= bounds.max.x && pot.z >= bounds.min.z && pot.z <= bounds.max.z;
	}

	/// <summary>
	/// 特效放在parent位置偏移span处; 不挂在parent下, parent隐藏后特效照常播放(自毁)
	/// </summary>
	public static void AddEffect(GameObject parent, GameObject prefab, Vector3 span)
	{
		AddEffect_World(parent, prefab, parent.transform.position + span);
	}

	public static void AddEffect_World(GameObject parent, GameObject prefab, Vector3 worldPot)
	{
		Object.Instantiate(prefab, worldPot, parent.transform.rotation);
	}
}
