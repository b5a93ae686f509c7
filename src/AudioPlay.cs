using System;
using UnityEngine;

[Serializable]
public class AudioPlay : MonoBehaviour
{
    /// <summary>
    /// 0 is the tap (a throw's release, a purchase, a miss's landing); 2 and 3 are played when the
    /// boss spots the player.
    /// </summary>
    public AudioClip[] commonSound;
    public AudioClip[] hitSound;
    public AudioClip specialSound;
    /// <summary>
    /// 0 and 2 as a throwback flies, 1 when it hits the camera.
    /// </summary>
    public AudioClip[] throwbackSound;

    public virtual void PlayCommonSound()
    {
        audio.PlayOneShot(commonSound[0]);
    }

    public virtual void PlayCommonSound(int from, int to)
    {
        audio.PlayOneShot(commonSound[UnityEngine.Random.Range(from, to)]);
    }

    public virtual void PlaySoundInRandom()
    {
        audio.PlayOneShot(hitSound[UnityEngine.Random.Range(0, hitSound.Length)]);
    }

    public virtual void PlaySpecialSound()
    {
        audio.PlayOneShot(specialSound);
    }

    public virtual void PlayCertainSound(int i)
    {
        audio.PlayOneShot(throwbackSound[i]);
    }
}
