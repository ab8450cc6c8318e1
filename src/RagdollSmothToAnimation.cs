/*
 * Blends a skeleton from a stored pose into whatever pose the animation writes. Every descendant
 * bone's local rotation and position is kept in dictionaries keyed by bone name, so bones that
 * share a name share one entry. During a blend, each LateUpdate interpolates every bone from its
 * stored value toward the animated value with a growing weight, then stores the result for the
 * next frame. CrossFadeAnim starts this blend only when no animation is playing. Both dictionaries
 * are created in Start, and every bone needs an entry before the first blended frame, or the
 * dictionary lookup throws.
 */
using UnityEngine;
using System.Collections.Generic;

public class RagdollSmothToAnimation : MonoBehaviour
{
    public delegate void SmoothRagdollOver ();
	
	Dictionary<string, Quaternion> rotations;
	Dictionary<string, Vector3> positions;
	
	float smoothFromRagdollOverSeconds;
	float smoothAmount;
	float smoothCounter;
	
	bool smoothFromRagdoll = false;
	
	public SmoothRagdollOver delegate_SmoothRagdollOver;
	
	public bool IsSmoothFromRagollOver{
		// True whenever no blend is running, including before any blend has started.
		get{return !smoothFromRagdoll;}
	}
		
    void Start ()
    {
        rotations = new Dictionary<string, Quaternion>();
        positions = new Dictionary<string, Vector3>();
    }
 
    void Update ()
    {

	}
 
	void LateUpdate ()
    {
		UpdateRagdoll();
    }
	
	/// <summary>
	/// LateUpdate runs after the animation has posed the bones, so blending here overrides this
	/// frame's animated pose. Storing the blended pose afterwards makes the next frame start from
	/// it. The weight is computed before the counter advances, so it lags one frame: with
	/// overSeconds 0.5 and 0.1 s frames, the weights used are 0, 0, 0.2, 0.4, 0.6, 0.8, 1. On the
	/// frame that sees weight 1, the flag clears and the callback fires, but that frame still
	/// blends at weight 1.
	/// </summary>
	void UpdateRagdoll(){
		if(smoothFromRagdoll){
			if(smoothAmount >= 1){
				smoothFromRagdoll = false;
				if(delegate_SmoothRagdollOver != null)
					delegate_SmoothRagdollOver();	
			}	
			SmoothBoneRotations(transform);
			SmoothBonePostions(transform);	
				
			smoothAmount = smoothCounter / smoothFromRagdollOverSeconds;
      		smoothCounter += Time.deltaTime;
		
			UpdateBoneRotationsDictionary(transform);
			UpdateBonePositionsDictionary(transform);
		}	
	}
	
	/// <summary>
	/// Starting both the counter and the weight at zero makes the first blended frames hold the
	/// stored pose completely.
	/// </summary>
	void PlayAnimFromRagdoll(float overSeconds){
		
		smoothFromRagdoll = true;
		smoothCounter = 0;
        smoothAmount = 0;
        smoothFromRagdollOverSeconds = overSeconds;
		
	}
	/// <summary>
	/// With nothing playing, the clip starts at once and the per-bone blend hides the jump. If
	/// another clip is playing, Unity's own crossfade is used instead. If the requested clip is
	/// already playing, nothing happens.
	/// </summary>
	public void CrossFadeAnim(string name, float overSeconds){
		if(!animation.isPlaying){
			PlayAnimFromRagdoll(overSeconds);
			animation.Play(name);
		}else if(!animation.IsPlaying(name)){
			animation.CrossFade(name , overSeconds);
		}
	}
	
	void UpdateBoneRotationsDictionary(Transform bone){
		
		for(int i = 0; i < bone.GetChildCount();i++){
			rotations[bone.GetChild(i).name] =bone.GetChild(i).localRotation;
			if(bone.GetChild(i).GetChildCount() >0){
				UpdateBoneRotationsDictionary(bone.GetChild(i));	
			}
		}	
	}
	
	void SmoothBoneRotations(Transform bone){	
			
		for(int i = 0; i < bone.GetChildCount();i++){
			
			Quaternion lastRotations =  rotations[bone.GetChild(i).name];
			Quaternion currentRotations =bone.GetChild(i).localRotation;
			
			Quaternion targetRotations = Quaternion.Slerp(lastRotations,currentRotations,smoothAmount);
			
			bone.GetChild(i).localRotation = targetRotations;
			if(bone.GetChild(i).GetChildCount() >0){
				SmoothBoneRotations(bone.GetChild(i));	
			}
		}			
	}
	
	void SmoothBonePostions(Transform bone){
		
		for(int i = 0; i < bone.GetChildCount();i++){
			Vector3 lastPostions =  positions[bone.GetChild(i).name];
			Vector3 currentPostions =bone.GetChild(i).localPosition;
			
			// Vector3.Slerp treats the local positions as vectors, interpolating their direction
			// and length rather than moving along a straight line.
			Vector3 targetPostions = Vector3.Slerp(lastPostions,currentPostions,smoothAmount);
			
			bone.GetChild(i).localPosition = targetPostions;
			if(bone.GetChild(i).GetChildCount() >0){
				SmoothBonePostions(bone.GetChild(i));	
			}
		}
	}
	
	void UpdateBonePositionsDictionary(Transform bone){
		for(int i = 0; i < bone.GetChildCount();i++){
			positions[bone.GetChild(i).name] = bone.GetChild(i).localPosition;
			if(bone.GetChild(i).GetChildCount() >0){
				UpdateBonePositionsDictionary(bone.GetChild(i));	
			}
		}	
	}

    /// <summary>
    /// The recursive refresh only visits children of this object, so the given bone is stored
    /// explicitly first. Every descendant is then re-stored from its current local values.
    /// </summary>
    public void UpdateBoneImmeditaly(Transform bone){
        positions[bone.name] = bone.localPosition;
        rotations[bone.name] = bone.localRotation;

        UpdateBoneRotationsDictionary(transform);
        UpdateBonePositionsDictionary(transform);
    }
	
}
