/*
 * Makes the object face the same way as the main camera every frame, using the camera's up vector,
 * and pauses while the inventory is open. Start briefly detaches the object so that it gets the
 * parent's local scale as its world scale, which reattaching to the parent keeps.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class CameraFacingBillboard : UnityEngine.MonoBehaviour
{
    public CameraFacingBillboard () {
    }

    public virtual void Start () {
        UnityEngine.Transform parent = this.transform.parent;
        this.transform.parent = null;
        this.transform.localScale = parent.localScale;
        this.transform.parent = parent;
    }

    public virtual void Update () {
        if (Inventory.inventoryToggled) return;
        this.transform.LookAt(this.transform.position + UnityEngine.Camera.main.transform.rotation * UnityEngine.Vector3.forward, UnityEngine.Camera.main.transform.rotation * UnityEngine.Vector3.up);
    }

    public virtual void Main () {
    }
}
