/*
 * Offers argument-free methods that switch go on or off and play the AudioSource on go or go2, so
 * they can be called by name from animation events or SendMessage.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class AnimationActivateDeactivate : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject go;
    public UnityEngine.GameObject go2;

    public AnimationActivateDeactivate () {
    }

    public virtual void SetGOActive () {
        this.go.SetActive(true);
    }

    public virtual void SetGODeactive () {
        this.go.SetActive(false);
    }

    public virtual void PlayAudio () {
        // go must carry an AudioSource; go2 is touched only by PlayAudio2.
        this.go.GetComponent<UnityEngine.AudioSource>().Play();
    }

    public virtual void PlayAudio2 () {
        this.go2.GetComponent<UnityEngine.AudioSource>().Play();
    }

    public virtual void Main () {
    }
}
