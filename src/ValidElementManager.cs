/*
 * Trims scene detail once at Awake according to the device performance class. Low devices destroy
 * all four linked groups, medium devices destroy the static and plant groups but activate the
 * dynamic and far-prospect groups, and high devices activate all four. Any group left unset is
 * skipped.
 */
using UnityEngine;

public class ValidElementManager : MonoBehaviour
{
    public GameObject invalidDynamics;
    public GameObject inValidStatics;
    public GameObject inValidPlants;
	
	public GameObject invalidFarProspect;
	
    void Awake()
    {
        // Only one branch runs, and low is checked before medium, so a device reported as both is
        // treated as low.
        if (PerformanceUtil.IsLowConfigure)
        {
            OnLowConfigure();
        }
        else if (PerformanceUtil.IsMediumConfigrue)
        {
            OnMediuConfigure();
        }
        else
        {
            OnHighConfigure();
        }
    }

    void OnLowConfigure()
    {
		// Destroy Resouce
        if (invalidDynamics != null)
        {
            Destroy(invalidDynamics);
            // Clearing the reference after Destroy keeps later null checks from touching the
            // destroyed object.
            invalidDynamics = null;
        }

        if (inValidStatics != null)
        {
            Destroy(inValidStatics);
            inValidStatics = null;
        }

		if(inValidPlants!=null)
		{
			Destroy(inValidPlants);
			inValidPlants = null;
		}
		
		
		if (invalidFarProspect != null)
		{
		    Destroy(invalidFarProspect);
		    invalidFarProspect = null;
		}
		
		// Unloads assets that lost their last reference when the groups above were destroyed; the
		// high branch destroys nothing and skips this.
		Resources.UnloadUnusedAssets();
    }

    void OnMediuConfigure()
    {
        if (invalidDynamics != null)
        {
            // SetActiveRecursively turns the group and all its children on, so groups left
            // inactive in the scene appear only on medium and high devices.
            invalidDynamics.SetActiveRecursively(true);
        }

        if (inValidStatics != null)
        {
            Destroy(inValidStatics);
            inValidStatics = null;
        }

		if(inValidPlants!=null)
		{
			Destroy(inValidPlants);
			inValidPlants = null;
		}
		
		
		if (invalidFarProspect != null)
		{
		    invalidFarProspect.SetActiveRecursively(true);
		}
		Resources.UnloadUnusedAssets();
    }

    void OnHighConfigure()
    {
        if (invalidDynamics != null)
        {
            invalidDynamics.SetActiveRecursively(true);
        }

        if (inValidStatics != null)
        {
            inValidStatics.SetActiveRecursively(true);
        }

        if (inValidPlants != null)
        {
            inValidPlants.SetActiveRecursively(true);
        }
		
		
		if (invalidFarProspect != null)
		{
		    invalidFarProspect.SetActiveRecursively(true);
		}
    }
}
