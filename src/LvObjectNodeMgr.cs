/*
 * Keeps references to the level's scene nodes for saving and loading. Enemies, regions, bosses and
 * food managers each have their own parent, and level objects are split across seven parents. The
 * edit-mode clear methods empty these parents before a reload. GetParentOfChildByName turns a
 * parent path string from level object data into one of the seven transforms.
 */
using UnityEngine;

public class LvObjectNodeMgr : MonoBehaviour {
	
	#region dynamically parent name
	
	/// <summary>
	/// Save scans this node for regions, food managers and enemies.
	/// </summary>
	public Transform enemyAndFoods_Tf;
	/// <summary>
	/// Spawned regions go here, and GetEnemyRegion searches only this node.
	/// </summary>
	public Transform enemyRegions_Tf;
	public Transform bosses_Tf;
	public Transform foodManagers_Tf;
	
	public Transform lv_Objects_Tf;
	public Transform dynamicHideNode0_Tf;
	public Transform dynamicHideNode1_Tf;
	public Transform dynamicNotHideNode_Tf;
	public Transform semi_Dynamic_Tf;
	public Transform static_Common_HideNode0_Tf;
	public Transform static_Common_HideNode1_Tf;
	public Transform static_Common_NotHideNode_Tf;

	/// <summary>
	/// These paths must match the parent names stored in the level object data exactly.
	/// </summary>
	private const string dynamicHideNode0 = "Dynamic/HideNode0";
	private const string dynamicHideNode1 = "Dynamic/HideNode1";
	private const string dynamicNotHideNode = "Dynamic/NotHideNode";
	private const string semi_Dynamic = "Semi_Dynamic";
	private const string static_Common_HideNode0 = "Static/Common/HideNode0";
	private const string static_Common_HideNode1 = "Static/Common/HideNode1"; 
	private const string static_Common_NotHideNode = "Static/Common/NotHideNode";


	#endregion
	#region dynamically Node operate method

	/// <summary>
	/// Only the seven level-object parents are emptied; enemy nodes are untouched.
	/// </summary>
	public void DestoryAllChild_LvObjects_InEditMode() {
		M3DUtil.DestoryAllChild (this.dynamicHideNode0_Tf.gameObject);
		M3DUtil.DestoryAllChild (this.dynamicHideNode1_Tf.gameObject);
		M3DUtil.DestoryAllChild (this.dynamicNotHideNode_Tf.gameObject);
		M3DUtil.DestoryAllChild (this.semi_Dynamic_Tf.gameObject);
		M3DUtil.DestoryAllChild (this.static_Common_HideNode0_Tf.gameObject);
		M3DUtil.DestoryAllChild (this.static_Common_HideNode1_Tf.gameObject);
		M3DUtil.DestoryAllChild (this.static_Common_NotHideNode_Tf.gameObject);
	}

	/// <summary>
	/// Regions are destroyed along with the enemies placed inside them; the enemyAndFoods_Tf node
	/// itself is not cleared.
	/// </summary>
	public void DestoryAllChild_EnemyFoods_InEditMode() {
		M3DUtil.DestoryAllChild (this.enemyRegions_Tf.gameObject);
		M3DUtil.DestoryAllChild (this.bosses_Tf.gameObject);
		M3DUtil.DestoryAllChild (this.foodManagers_Tf.gameObject);
	}
		
	/// <summary>
	/// The comparisons are exact and case-sensitive; Equals and == give the same result for
	/// strings, and a null name falls through to the error branch.
	/// </summary>
	public Transform GetParentOfChildByName(string name) {
		if (dynamicHideNode0.Equals(name)) {
			return dynamicHideNode0_Tf;
		} else if(dynamicHideNode1 == name) {
			return dynamicHideNode1_Tf;
		} else if(dynamicNotHideNode == name) {
			return dynamicNotHideNode_Tf;
		} else if(semi_Dynamic == name) {
			return semi_Dynamic_Tf;
		} else if(static_Common_HideNode0 == name) {
			return static_Common_HideNode0_Tf;
		} else if(static_Common_HideNode1 == name) {
			return static_Common_HideNode1_Tf;
		} else if(static_Common_NotHideNode == name) {
			return static_Common_NotHideNode_Tf;
		} else {
			// The error is logged and null is returned, so the caller leaves the object
			// unparented.
			DebuggerUtil.LogError("error: ****** lv object Node get parent is NULL ****** name=" + name 
					+ " + dynamicHideNode0="+dynamicHideNode0);
			return null;
		}
	}
	#endregion
	
}
