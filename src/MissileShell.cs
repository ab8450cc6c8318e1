using UnityEngine;

public class MissileShell : BombController
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnCollisionEnter(Collision col)
    {
        Effect();
    }

    void Effect()
    {
        Explosion();
        Destroy(gameObject);
    }
}
