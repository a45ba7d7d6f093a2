/*
 * Plays a one-shot clip by using the SoundType value as the index into mEfxClips, so the array
 * must follow enum order.
 */
using UnityEngine;

public class SoundMng : MonoBehaviour
{
	public static SoundMng instance;

	public AudioSource mEfxSource;
	public AudioClip[] mEfxClips;		// Constant.SoundType 순서

	void Awake()
	{
		instance = this;
	}

	public void PlayEfx(Constant.SoundType setSoundType)
	{
		mEfxSource.PlayOneShot(mEfxClips[(int)setSoundType]);
	}
}
