/*
 * After a save load, sets the Animator's SavedDead bool when Profile.kAlive is false; it never
 * sets the bool back to false.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class FixKayleighDead : UnityEngine.MonoBehaviour
{
    public FixKayleighDead () {
    }

    public virtual void OnDeserialized () {
        if (!Profile.kAlive) ((UnityEngine.Animator) this.GetComponent(typeof(UnityEngine.Animator))).SetBool("SavedDead", true);
    }

    public virtual void Main () {
    }
}
