/*
 * Exercises C# member hiding and overriding: A, B and C test how a hidden field resolves across a
 * class chain, and ClassTest's Start logs which T1 or T2 methods run through virtual and
 * non-virtual calls.
 */
using UnityEngine;

public class A : BaseGameEntity
{
    protected MStateMachine.StateMachine<A> sM;
    private int t=0;
    public A(int id) : base(id)
    {
    }
	public virtual void Test()
	{
		Debug.Log("A --------Test t="+t);
	}
    private class D
    {
    }
}
public class B : A
{
    public static int num=0;
    protected int   t = 21;
    public B(int id) : base(id)
    {
    }
    public void SetState(StateA bs)
    {
        sM.ChangeState(bs);
        
    }
}
public  class StateA:State<A>
{
}
public class C:B
{
	public C(int id) : base(id)
    {
		 // This sets B's protected t, since A's t is private; base.t in C also names B's t, so new
		 // C(1).Test() logs t=2 and base T=2.
		 t = 2;
    }
	public override void Test()
	{
		Debug.Log("C------Test t="+t +" base T="+base.t);
	}
}
public class ClassTest : MonoBehaviour
{
    A a;
    A b;
    B c;
	// Use this for initialization
	void Start ()
    {
        // t2 is typed T1, so only the virtual _Update reaches T2. Start logs t1 update, t1
        // ___update, t1 update1, then t1 update, t2 update1, t1 update1 and t1 reset.
        T1 t = new T1();
        T1 t2 = new T2();
        t.Update();
        t2.Update();
        t2.Update1();
        t2.Reset();
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
}
class T1 : IT
{
    public void Update()
    {
        Debug.Log("is t1 update");
        _Update();
    }
    public virtual void _Update()
    {
        Debug.Log(" is t1 ___update");
        Update1();
    }
    public void Update1()
    {
        Debug.Log(" is t1 update1");
    }
    public void Reset()
    {
        Debug.Log(" t1 reset");
    }
}
class T2 : T1
{
    public override void _Update()
    {
        Update1();
    }
    public new void Update1()
    {
        Debug.Log(" is t2 update1");
    }
    public new void Reset()
    {
        Debug.Log(" t2 reset");
    }
}
