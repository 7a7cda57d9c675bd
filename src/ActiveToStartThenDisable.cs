/*
 * Hides its object on Awake, either deactivating it when hasChildren is false or moving it out of
 * view to (-300, -300, -300) while leaving it active, and deactivates it after a save load when
 * disableAfterLoad is set.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ActiveToStartThenDisable : UnityEngine.MonoBehaviour
{
    public bool hasChildren;
    public bool disableAfterLoad;

    public ActiveToStartThenDisable () {
    }

    public virtual void Awake () {
        if (!hasChildren) this.gameObject.SetActive(false);
        else this.transform.position = new UnityEngine.Vector3(-300, -300, -300);
    }

    public virtual void OnDeserialized () {
        if (this.disableAfterLoad) this.gameObject.SetActive(false);
    }

    public virtual void Main () {
    }
}
