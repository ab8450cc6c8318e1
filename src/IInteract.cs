/*
 * Base component for interactable objects; its attack, attacked and grab hooks do nothing, and
 * OnGrabed returns null unless a subclass overrides it.
 */
using UnityEngine;

public class IInteract : MonoBehaviour {

    public virtual void AttackObject(MainInteractObjectType objectType, Transform target, float strength, float damage) {
    }

    public virtual void OnAttacked(Transform source, Vector3 dir, float strength, float damage, AttackEffect attackEffect) {
    }

    public virtual Rigidbody OnGrabed() {
        return null;
    }
}
