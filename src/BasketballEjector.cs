/*
 * Lets the player carry and launch a basketball. Touching the trigger equips the ejector, and
 * PickBall hides the real ball and shows a dummy. Shot puts the real ball at the dummy's spot and
 * gives it a launch velocity aimed at the hoop, with a chance of a deliberate miss.
 */
using UnityEngine;

public class BasketballEjector : MonoBehaviour {

	public GameObject showBall;
	public GameObject ejector;
	GameObject shotBall;
	float t2 = 0.5f;
	
	// Use this for initialization
	void Start () {
		showBall.SetActiveRecursively(false);
	}
	
	// Update is called once per frame
	void Update () {
		
	}
	void OnTriggerEnter(Collider collider){
		
		if(collider.name == "Bull") {
			
			BullPlayerController player = collider.gameObject.GetComponent<BullPlayerController>();
			player.EquipBaskeballEjector(this);
			
		}
		
	}
	
	public void PickBall(GameObject go)
	{
		shotBall =go;
		showBall.SetActiveRecursively(true);
		shotBall.SetActiveRecursively(false);
	}
	
	public void Shot(BullPlayerController bpc)
	{
		showBall.SetActiveRecursively(false);
		shotBall.SetActiveRecursively(true);
		shotBall.transform.position = showBall.transform.position;
		shotBall.rigidbody.velocity = Vector3.zero;	
		// Velocity is zeroed first, and VelocityChange ignores mass, so the computed vector
		// becomes the launch velocity.
		shotBall.rigidbody.AddForce(ComputeShotDir(bpc,shotBall.transform.position),ForceMode.VelocityChange);
		this.shotBall = null;
	}
	
	public bool HasShotBll(){
		return this.shotBall != null;
	}
	
	/// <summary>
	/// Works in hoop space. t2 is the fall time from the apex back to hoop height, so for a ball
	/// below the hoop vy²=2gh+(g·t2)² puts the apex h+g·t2²/2 above it. vx then covers l in the
	/// total time vy/g+t2: g 9.81, t2 0.5, h 2, l 10 give vy≈7.96, time≈1.31, vx≈7.63.
	/// </summary>
	Vector3 ComputeShotDir(BullPlayerController bpc,Vector3 pot){
		Transform hoopTf = SimulatorWorldController.instance.BasketballFrame.hoopTf;
		Vector3 ds = hoopTf.position - bpc.transform.position;
		// When the hoop is outside the ejector's 120° view, the ball gets a random forward-upward
		// lob instead.
		if(!M3DUtil.IsInViewFeild(ejector.transform.forward,ds,120f)){
			return bpc.transform.TransformDirection(new Vector3(0f,1f,1f))*Random.Range(8,10);
		}

		Vector3 localTf = hoopTf.InverseTransformPoint(pot);
		// x z平面的长度
		float l = Mathf.Sqrt(localTf.x*localTf.x+localTf.z*localTf.z);
		// y 轴高度
		float h = Mathf.Abs(localTf.y);
		
		// miss 概率修正
		float dt = 0f;
		float rProbility = 0.5f;
		// Miss chance grows with distance: 0.1 under 1 unit, otherwise 0.2+0.012·l (0.32 at l=10).
		// A miss shifts l by an integer from -5 to 4.
		if(l<1f){
			rProbility = 0.1f;
		}else{
			rProbility = 0.2f+(l* 0.6f*0.02f);
		}
		if(MathUtil.IndependentProbability(rProbility)){
			dt = Random.Range(-5,5);
			Debug.Log("miss....");
		}
		
		l+=dt;
		
		if(l>50f){
			return bpc.transform.TransformDirection(new Vector3(0f,1f,1f))*Random.Range(8,10);
		}
		
		if(l>5f){
			if(l<20f){
				t2 = 0.5f+Random.Range(0f,0.3f);
			}else{
				t2 = 0.5f+Random.Range(0.3f,0.5f);
			}
		}else{
			t2 = Random.Range(0.2f,0.5f);
		}
		
		// 重力大小
		float g = -Physics.gravity.y;
		// 上升时间
		float t1 = g*t2;
		
		// y轴速度
		float vy = 0f;
		if(localTf.y<0f){
			vy = Mathf.Sqrt(2f*g*h+t1*t1);
		}else{
			vy = Mathf.Sqrt(Mathf.Abs(-2f*g*h+t1*t1));
		}
		
		float t = vy/g; 
		// 水平速度
		float vx = l/(t+t2);
		
		// 世界坐标
		Vector3 dirX = new Vector3(-localTf.x,0f,-localTf.z).normalized*vx;
		Vector3 dirY = Vector3.up * vy;
		Vector3 dir = dirX + dirY;
		Debug.Log("dir="+dir+" dirX="+dirX+" dirY="+dirY+"vx="+vx+" vy="+vy+" locPot="+localTf+" t2="+t2+" t1="+t+" h="+h+" l="+l);
		return hoopTf.TransformDirection(dir);
	}
}
