/*
 * Runs a small message-driven state machine for a Women entity. It starts out resting. A global
 * state turns MSG_GOHOME into boiling water and MSG_GOOUT into cooking. Each working state raises
 * a temperature on every Execute until it passes 100, then dispatches a completion message and
 * switches back to rest. The four states are shared static instances with no fields of their own,
 * so all per-entity progress lives in the two temperature fields, which each state's Exit clears.
 */
using UnityEngine;

public class Women : BaseGameEntity {
	//定义一个状态机
	protected MStateMachine.StateMachine<Women> stateMachine;
	//水的温度 
	private float m_waterTemperature;
	//食物的温度
	private float m_foodTemperature;
	public Women(int id):base(id)
	{
		stateMachine = new MStateMachine.StateMachine<Women>();
		// Starts in Rest_State with Global_State passed as the global state. Static field
		// initializers run before any instance constructor, so the state fields declared below
		// already hold their instances here and none of them is null.
		stateMachine.Init(this, Rest_State, null, Global_State);
	}
	//全局状态
	public static State<Women> Global_State=new Global_State();
	//烧水状态
	public static State<Women> BoilWater_State = new BoilWater_State();
	//做饭状态
	public static State<Women> Cook_State = new Cook_State();
	//休息状态
	public static State<Women> Rest_State = new Rest_State();
	public override void Update()
	{
		stateMachine.Update();
	}
	//返回状态机
	public MStateMachine.StateMachine<Women> getStateMachine()
	{
		return stateMachine;
	}
    public override void handleMessage(MStateMachine.Message message)
    {
        stateMachine.HandleMessage(message);
    }
    public void BoilWater(){
		// One degree per call, so starting from 0 it takes 101 calls before IsBoilWaterOver
		// reports more than 100.
		m_waterTemperature += 1;
	}
	public void Cook(){
	    // Half a degree per call. 200 calls give exactly 100, which is not over, so the 201st call
	    // is the one that finishes cooking.
	    m_foodTemperature += 0.5f;
	}
	//烧水是否结束
	public bool IsBoilWaterOver(){
		return m_waterTemperature > 100f;
	}
	//做饭是否结束
	public bool IsCookOver(){
		return  m_foodTemperature > 100f;
	}
	//重置做饭状态
	public void resetCook(){
		m_foodTemperature = 0;
	}
	//重置烧水状态
	public void resetBoilWater(){
		m_waterTemperature = 0;
	}
}

public class Global_State: State<Women>
{
    public Global_State()
    {
    }
	public override void Execute (Women women)
	{
	}
	public override void Enter(Women women){

	}
	public override void Exit(Women women){
		
	}
	public override bool OnMessage (Women women, MStateMachine.Message message)
	{
        switch (message.msg)
        {
            case MStateMachine.MessageType.MSG_GOHOME:
                //转换到烧水状态
                women.getStateMachine().ChangeState(Women.BoilWater_State);
                break;

            case MStateMachine.MessageType.MSG_GOOUT:
                //转换到做饭状态
                women.getStateMachine().ChangeState(Women.Cook_State);
                break;
        }

        // Returns true for every message, including types that match neither case above.
        return true;
	}
}
//做饭
public class Cook_State: State<Women>
{
    public Cook_State()
    {
    }
	public override void Execute (Women women)
	{
		women.Cook();
		if (women.IsCookOver ()) {
			Debug.Log("women send message to man------ cook over");
			// Sent with zero delay, from this entity's id to receiver 0, before switching back to
			// rest.
			BaseWorld.messageDispatcher.DispatchMessage(0, women.getId (), 
				0, MStateMachine.MessageType.MSG_GOOUTOK, null);
            //休息
            women.getStateMachine().ChangeState(Women.Rest_State);
		}
	}
	public override void Enter(Women women){
		Debug.Log ("women start cook");
	}
	/// <summary>
	/// Clearing the food temperature here means the next cook starts from 0 rather than already
	/// past 100.
	/// </summary>
	public override void Exit(Women women){
		//重置做饭的状态
		women.resetCook ();
        Debug.Log("women end cook");
    }
}
//烧水
public class BoilWater_State : State<Women>
{
    public BoilWater_State()
    {

    }
	public override void Execute (Women women)
	{
		women.BoilWater ();
		if(women.IsBoilWaterOver()){
			Debug.Log("women send message to man------ boilWater over");
			BaseWorld.messageDispatcher.DispatchMessage(0, women.getId (),
				0, MStateMachine.MessageType.MSG_GOHOMEOK, null);
            //休息
            women.getStateMachine().ChangeState(Women.Rest_State);
		}
	}
	public override void Enter(Women women){
		Debug.Log ("women start boilWater");
	}
	/// <summary>
	/// Clearing the water temperature here means the next boil starts from 0.
	/// </summary>
	public override void Exit(Women women){
		//重置烧水的状态
		women.resetBoilWater ();
        Debug.Log("women end boilWater");
    }
}
//休息
public class Rest_State : State<Women>
{
    public Rest_State()
    {
    }
	public override void Execute (Women women)
	{
	}
	public override void Enter(Women women){
        Debug.Log ("women start rest");
	}
	public override void Exit(Women women){
        Debug.Log("women end rest");
    }
}
