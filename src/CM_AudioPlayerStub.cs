/*
 * Lets a game object play sounds at its own position through the shared audio manager. It disables
 * itself in Awake, so it runs no per-frame callbacks.
 */
using UnityEngine;

public class CM_AudioPlayerStub : MonoBehaviour {
	
	public virtual void Awake()
	{
		this.enabled = false;
	}
	
	public void PlaySound(CM_Utils.SFXId eSFXId)
	{
		CM_AudioManager.Instance.PlaySoundAtPoint(eSFXId,this.gameObject.transform.position);
	}
	
	public void PlaySoundFromRandomGroup(CM_AudioManager.AudioGroups eRandomAudioGroup)
	{
		CM_AudioManager.Instance.PlaySoundAtPointFromRandomGroup(eRandomAudioGroup,this.gameObject.transform.position);
	}
}
