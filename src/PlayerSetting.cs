/*
 * Holds debug switches and the chosen control scheme as inspector-editable fields; nothing in this
 * class reads or acts on them.
 */
using UnityEngine;

public class PlayerSetting : MonoBehaviour
{
	public bool debugTest = false;
	public bool debugBevTree = false;
	public bool debugNavigation = false;
	
    public enum ControlMode
    {
        JOYSTICK_FIXEDVIEW, //摇杆-固定视角
        JOYSTICK_ROTATE, //摇杆-视角跟随
        JOYSTICK_ROTATING, //摇杆-视角跟随-转向镜头
        BTN_LEFTRIGHT,// 摇杆-转向镜头-按钮左转右转
    }

    public ControlMode controlMode = ControlMode.JOYSTICK_ROTATING;
}
