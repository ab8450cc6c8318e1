/*
 * A catapult projectile. Every collision reports the object it hit to the launching controller,
 * and the first one arms self-destruction once the shell has almost stopped.
 */
using UnityEngine;

public class CatapultShell : BombController
{

    private CatapultController cC;
    private bool effected;

    void Start()
    {

    }
	
    // Update is called once per frame
    void Update()
    {

        CheckDestory();
    }

    void OnCollisionEnter(Collision col)
    {
        effected = true;
        // Shoted must run before any collision, because cC is used here without a check.
        cC.AttackObject(col.transform);
    }

    void CheckDestory()
    {
        if (effected)
        {
            // A squared speed below 0.01 means a speed under 0.1.
            if (rigidbody.velocity.sqrMagnitude < 0.01f)
                Destroy(gameObject);
        }
    }

    public void Shoted(CatapultController cC)
    {
        this.cC = cC;

        rigidbody.drag = 0;
        rigidbody.angularDrag = 0.05f;

    }

    void Effect()
    {
        Explosion();
        Destroy(gameObject);
    }


}
