/*
 * Base for per-object collision handlers: it stores a name, an id and the owning manager, and its
 * three collision callbacks do nothing until a subclass overrides them.
 */
using UnityEngine;

public class InteractHandler
{
    protected string name;
    protected int id;
    protected InteractHandlerMananger manager;

    public InteractHandler(string name, int id, InteractHandlerMananger manager) {
        this.name = name;
        this.id = id;
        this.manager = manager;
    }

    public virtual void OnCollisionEnter(Collision collision) {
    }

    public virtual void OnCollisionStay(Collision collision) {
    }

    public virtual void OnCollisionExit(Collision collision) {
    }
}
