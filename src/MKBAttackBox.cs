/*
 * A trigger volume for the MKB weapon. While IsValidate is set, each collider that enters or stays
 * inside is handed to the controller's Transform-only AttackObject.
 */
using UnityEngine;

public class MKBAttackBox : MonoBehaviour {

    public MKBController mKBC;

    private bool isValidate;

    public bool IsValidate
    {
        get { return isValidate; }
        set { isValidate = value; }
    }

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    void OnTriggerEnter(Collider collider)
    {
        if (isValidate)
        {
            mKBC.AttackObject(collider.transform);
        }
    }

    /// <summary>
    /// Stay events repeat on every physics step, so one overlap can produce many calls.
    /// </summary>
    void OnTriggerStay(Collider collider)
    {
        if (isValidate)
        {
            mKBC.AttackObject(collider.transform);
        }
    }
}
