/*
 * The older copy of the item and hierarchy helpers, still called by some panels and props; each one does
 * what M3DUtil's method of the same name does.
 */
using UnityEngine;

public static class TALSALIOUtil
{
	public static void SetItemVisible(GameObject go, bool visible, bool all = true)
	{
		M3DUtil.SetItemVisible(go, visible, all);
	}

	public static void SetItemVisible(MonoBehaviour behavior, bool visible, bool all = true)
	{
		M3DUtil.SetItemVisible(behavior, visible, all);
	}

	public static GameObject GetParentOfTheChild(Transform child, string parentName)
	{
		return M3DUtil.GetParentOfTheChild(child, parentName);
	}

	public static bool IsTheChildOfParent(Transform child, string parentName)
	{
		return M3DUtil.IsTheChildOfParent(child, parentName);
	}

	public static string GetTrueName(string name)
	{
		return M3DUtil.GetTrueName(name);
	}

	public static bool IsInBoxColliderBounds(BoxCollider box, Vector3 pot)
	{
		return M3DUtil.IsInBoxColliderBounds(box, pot);
	}
}
