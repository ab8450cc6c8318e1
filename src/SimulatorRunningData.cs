/*
 * Tracks how high the player has been, relative to where tracking began and relative to the last
 * ground contact. Init takes the baseline Y; Update reads the controller's ActualPot and
 * IsGrounded.
 */
using UnityEngine;
/// <summary>
/// 模拟器的运行数据
/// </summary>
public class SimulatorRunningData {
    
    private float baseY;
    private float curHeight;
    public float MaxHeight
    {
        get { return maxHeight; }
    }
    private float maxHeight;

    /// <summary>
    /// 到最近一个grounded点的高度
    /// </summary>
    private float toLastGroundedPoint_Height;
    private float toLastGroundedPoint_MaxHeight;
    private Vector3 lastGroundedPot;


	
	



    public void Update(BullPlayerController bpc)
    {
        float curPotY = bpc.ActualPot.y;
        curHeight = curPotY - baseY;
        // maxHeight starts at 0, so it never goes negative and only Init resets it.
        maxHeight = Mathf.Max(curHeight, maxHeight);

        
        if (bpc.IsGrounded)
        {
            lastGroundedPot = bpc.ActualPot;
            toLastGroundedPoint_MaxHeight = 0f;
            toLastGroundedPoint_Height = 0f;
           
      
        }
        else
        {
            // Last grounded at y = 2 and now at y = 5 gives 3; before any grounded frame the
            // reference is the origin unless LastGroundedPot was set.
            toLastGroundedPoint_Height = curPotY - lastGroundedPot.y;
            toLastGroundedPoint_MaxHeight = Mathf.Max(toLastGroundedPoint_Height, toLastGroundedPoint_MaxHeight);
        }


      
        
       
    }

    public float ToLastGroundedPoint_MaxHeight
    {
        get { return toLastGroundedPoint_MaxHeight; }
    }


  

    public Vector3 LastGroundedPot
    {
        get { return lastGroundedPot; }
        set { lastGroundedPot = value; }
    }
    /// <summary>
    /// 初始化...
    /// </summary>
    public void Init(BullPlayerController bpc)
    {
        baseY = bpc.ActualPot.y;
        curHeight = 0f;
        maxHeight = 0f;
        toLastGroundedPoint_Height = 0f;
        toLastGroundedPoint_MaxHeight = 0f;
    }
}
