// Stand-in for UnityEngine.Behaviour (the engine is not rebuilt): a component that can be enabled and disabled;
// a MonoBehaviour gets OnEnable / OnDisable when that changes on an active object.
namespace UnityEngine
{
	public class Behaviour : Component
	{
		bool on = true;

		public bool enabled
		{
			get { return on; }
			set { if (on == value) return; on = value; if (go != null) EngineHost.Refresh(go, false); }
		}
		public bool isActiveAndEnabled { get { return on && go != null && go.activeInHierarchy; } }
	}
}
