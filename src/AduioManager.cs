/*
 * Every Play overload fills in a volume and pitch of 1 where they are missing and ends in a
 * five-argument version. That version sets the clip, volume and pitch on the given source, starts
 * it and returns the same source so the caller can stop it or change it later. The source must not
 * be null, since its fields are written directly.
 */
using UnityEngine;
public class AduioManager
{
    public AduioManager()
    {
    }

	public AudioSource Play (AudioSource source, AudioClip clip, Transform emitter)
	{
		return Play (source,clip, emitter, 1.0f,1.0f) ;
	}
	
	public AudioSource Play (AudioSource source, AudioClip clip, Transform emitter, float volume)
	{
		return Play (source,clip, emitter, volume, 1.0f) ;
	}
	
	public AudioSource Play (AudioSource source ,AudioClip clip, Transform emitter, float volume, float pitch)
	{

        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        return source;
	}

	public AudioSource Play (AudioSource source, AudioClip clip, Vector3 point)
	{
		return Play (source,clip, point, 1.0f, 1.0f) ;
	}
	
	public AudioSource Play (AudioSource source, AudioClip clip, Vector3 point, float volume)
	{
		return Play (source,clip, point, volume, 1.0f) ;
	}
	
	public AudioSource Play (AudioSource source, AudioClip clip, Vector3 point, float volume, float pitch)
	{
        source.clip = clip;
        source.volume = volume;
        source.pitch = pitch;
        source.Play();
        return source;
	}
	
}
