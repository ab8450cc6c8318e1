/*
 * Base for screen-space GUITexture buttons driven by EasyTouch events. Init scales the texture
 * inset by MGame's factors and builds an enlarged pressed inset and a padded tap rectangle. A
 * touch that starts inside the rectangle shows the big inset, calls OnTouchDownStart and sets
 * touchDownStart. Later touch-down events then call OnTouchDown until any touch-up restores the
 * small inset. Subclasses override the virtual hooks and Init.
 */
using UnityEngine;

/// <summary>
/// 2D按钮的基类 支持分辨率 不支持屏幕坐标的分辨率转换 
/// 2d按钮必须使用guitexture 
/// 按钮需要在playmarker中设定 pause = true
/// </summary>
public class BtnHandler : MonoBehaviour {
		/// <summary>
		///  大范围的rect范围 缩放工作
		/// </summary>
		private Rect bigPixelInset = new Rect();
		/// <summary>
		/// 小范围的rect 正常显示
		/// </summary>
		private Rect smallPixelInset = new Rect();
		/// <summary>
		/// 点击的范围mDelta
		/// </summary>
		private Rect tapRect = new Rect ();
		/// <summary>
		/// 按钮的位置
		/// </summary>
		private Vector3 position = new Vector3 ();
		/// <summary>
		/// 检测进入touchDown事件是否是从touchDownStart过来的。
		/// </summary>
		private bool touchDownStart = false;

		/// <summary>
		/// 按钮范围放大倍数
		/// </summary>
		private float sx = 1.2f;
		/// <summary>
		/// Pressed inset is 1.2 times the normal size on each axis.
		/// </summary>
		private float sy = 1.2f;

		/// <summary>
		/// 范围律动
		/// </summary>
		private Rect extendTapRect = new Rect (10, 10, 10 ,10);
		
		/// <summary>
		/// Handlers subscribed here are removed in OnDisable and OnDestroy, keeping subscriptions
		/// paired.
		/// </summary>
		void OnEnable () {
				// Subscribe to all the events.
				EasyTouch.On_TouchDown += On_TouchDown;
				EasyTouch.On_TouchUp +=  On_TouchUp;
				EasyTouch.On_TouchStart +=On_TouchStart;
	
		}


		
		/// <summary>
		/// 不相应
		/// </summary>
		void OnDisable(){
				UnsubscribeEvent ();
		}

		void OnDestroy() {
				UnsubscribeEvent ();
		}

		void UnsubscribeEvent(){
				EasyTouch.On_TouchDown -= On_TouchDown;
				EasyTouch.On_TouchUp -=  On_TouchUp;
				EasyTouch.On_TouchStart -=On_TouchStart;
		}

		void Start () {
				Init ();
		}
	
		void Update () {

		}
		
		////////////////////////////////////////////////////// 

		// Touch down
		void On_TouchDown(Gesture gesture){
				// Only touches that began inside tapRect reach OnTouchDown.
				if (touchDownStart) {
						OnTouchDown();
				}
		}
		
		// Touch up
		void On_TouchUp (Gesture gesture){
				// Any touch-up, wherever it lands, restores the small inset and ends the press.
				guiTexture.pixelInset = smallPixelInset;
				touchDownStart = false;
		}
		
		// Touch start
		void On_TouchStart (Gesture gesture){
				if (gesture.IsInRect (tapRect)) {
						guiTexture.pixelInset = bigPixelInset;
						OnTouchDownStart();
						touchDownStart = true;
						
				}
		}
		////////////////////////////////////////////////////////////

		/// <summary>
		///  构造点击范围
		/// </summary>
		public virtual void Init(){

				// Inset values are multiplied by MGame.scaleX and scaleY to match the screen
				// resolution.
				float x = guiTexture.pixelInset.x * MGame.scaleX;
				float y = guiTexture.pixelInset.y * MGame.scaleY;
				float width = guiTexture.pixelInset.width * MGame.scaleX;
				float height = guiTexture.pixelInset.height * MGame.scaleY;
				
				Vector2 pos = new Vector2 (guiTexture.pixelInset.center.x  * MGame.scaleX,
				                         guiTexture.pixelInset.center.y * MGame.scaleY);
				Debug.Log ("scalex=" + MGame.scaleX + " scaleY=" + MGame.scaleY);
				smallPixelInset.Set (x, y, width, height);
				guiTexture.pixelInset = smallPixelInset;
				// Big inset keeps the same centre: width 100 centred at x 200 becomes x 140 with
				// width 120.
				bigPixelInset.Set (pos.x - width * sx * 0.5f, pos.y - height * sy *0.5f, width*sx, height*sy);
				
				extendTapRect.Set (extendTapRect.x * MGame.scaleX, 
				                   extendTapRect.y * MGame.scaleY,
				                   extendTapRect.width * MGame.scaleX,
				                   extendTapRect.height * MGame.scaleY
				                   );

				// Screen rectangle: transform position times screen size plus the inset origin,
				// padded by extendTapRect. With width 800, position.x 0.5, inset x -50 and padding
				// 10, x is 340 and the width grows by 20.
				tapRect.Set (Screen.width * transform.position.x + smallPixelInset.x - extendTapRect.x,
				             Screen.height * transform.position.y + smallPixelInset.y - extendTapRect.y, 
				             smallPixelInset.width + extendTapRect.x + extendTapRect.width,
				             smallPixelInset.height + extendTapRect.y + extendTapRect.height);
		}

		/// <summary>
		/// Hooks return false here; subclasses add their actions and call these.
		/// </summary>
		public virtual bool OnTouchDownStart(){
				return false;
		}

		public virtual bool OnTouchDown(){
				return false;
		}

		public virtual bool OnTouchDownUp(){
				return false;
		}



}
