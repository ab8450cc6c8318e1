/*
 * Base behaviour for pickup props that glow and react when the bull enters their trigger. Awake
 * gives the emission renderer the VertexLit shader unless the device is in its worst
 * configuration, and Start calls _Init. Each frame, _Update copies the TweenColorValue color into
 * the material's "_Emission" property, but only when that shader was set. The public OnUse,
 * IDestory and IReset forward to virtual underscore methods that subclasses override.
 */
using UnityEngine;
/// <summary>
/// 继承SProps 必须实现的方法
/// </summary>
public class SProps : MonoBehaviour, IPoolable {

    public Renderer emissionRender;
   
    protected TweenColorValue tCV;
    
    protected bool isUsed = false;
    public Shader vextexLitShader;

    public virtual void _Init()
    {
        tCV = GetComponent<TweenColorValue>();
    }

    /// <summary>
    /// 闪烁
    /// </summary>
    public virtual void _Update() {
      
        // vextexLitShader is null on the worst configuration, so the color copy is skipped there.
        // Otherwise tCV must already have been set by _Init.
        if (vextexLitShader != null)
        {
            emissionRender.material.SetColor("_Emission", tCV.value);
        }
    }



    public virtual void _IDestory()
    {
        // Unity's overloaded equality makes this true for an already destroyed component, so a
        // second call does nothing. When the prop sits under a parent, the whole parent object is
        // destroyed.
        if (this == null) return;
        if (ParentTf != null &&  ParentTf.gameObject != null)
            DestroyImmediate(ParentTf.gameObject);
        else if (gameObject != null)
            DestroyImmediate(gameObject);
    }

    public virtual void _IReset()
    {
        isUsed = false;
    }

    public virtual void _OnUse()
    {
    }

    public void OnUse()
    {
        _OnUse();
    }


    void Awake()
    {
        if (!PerformanceUtil.IsWorstConfigure)
        {
            vextexLitShader = Shader.Find("VertexLit");
            emissionRender.material.shader = vextexLitShader;
        }
        else
        {
            vextexLitShader = null;
        }
    }

    // Use this for initialization
    void Start()
    {
        _Init();
    }

    // Update is called once per frame
    void Update()
    {
        _Update();
    }



    void OnTriggerEnter(Collider collider)
    {
        // Repeated bull entries call OnUse each time until isUsed becomes true; _IReset clears it
        // again.
        if (isUsed) return;
        MainInteractObjectType type = InteractHandlerMananger.GetObjectType(collider.transform);
        if (type == MainInteractObjectType.BULL)
        {
            OnUse();
        }
    }

    /// <summary>
    /// 道具的父节点
    /// </summary>
    public Transform ParentTf { get { return transform.parent; } }

    /// <summary>
    /// 设置道具的父节点
    /// </summary>
    /// <param name="parentNode"></param>
    public void SetParentNode(Transform parentNode, Vector3 pot)
    {
        // If the prop has a parent, that parent is moved and reparented instead, so the prop keeps
        // its local offset under it.
        if (ParentTf != null)
        {
            ParentTf.parent = parentNode;
            ParentTf.position = pot;
        }
        else
        {
            transform.parent = parentNode;
            transform.position = pot;
        }
    }

    public void IDestory()
    {
        _IDestory();
    }

    public void IReset()
    {
        _IReset();
    }
    
}
