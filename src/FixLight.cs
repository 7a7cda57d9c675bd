/*
 * After a save load, gives the renderer greenMat when sbGreen is set, and otherwise leaves the
 * material unchanged.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class FixLight : UnityEngine.MonoBehaviour
{
    public UnityEngine.Material greenMat;
    public bool sbGreen;

    public FixLight () {
    }

    public virtual void OnDeserialized () {
        if (this.sbGreen) this.GetComponent<UnityEngine.Renderer>().material = this.greenMat;
    }

    public virtual void Main () {
    }
}
