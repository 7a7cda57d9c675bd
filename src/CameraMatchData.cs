/*
 * Turns this object into a camera destination that the player picks by tapping. A short tap whose
 * ray hits this object within 30 units sets focusCamera. The next Update that is not blocked by
 * inventory, conversation, cutscene, profile, pause, camera rotation, stopped movement, tutorial
 * or a disallowed move then starts DoTheJob. DoTheJob claims CameraMatch.matchIsOn, passes this
 * transform and matchTime to the main camera's CameraMatch, waits matchDelay and sends Match.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class CameraMatchData : UnityEngine.MonoBehaviour
{
    public UnityEngine.Transform targetPos;
    public UnityEngine.Transform targetLook;
    public float matchDelay;
    public float matchTime;
    UnityEngine.Transform returnPos;
    UnityEngine.GameObject fPCamera;
    public bool focusCamera;
    [System.NonSerialized]
    public static bool cameraBusy;
    public bool onTriggerEnter;
    internal UnityEngine.GameObject player;
    public bool cutSceneDisableX;
    [System.NonSerialized]
    public static bool cutScene = false;
    UnityEngine.RaycastHit hit;
    float touchTime;
    public bool doRotation = false;
    UnityEngine.GameObject compass;

    public CameraMatchData () {
        // The camera takes 2 seconds to move unless matchTime is set otherwise in the inspector.
        this.matchTime = 2.0f;
    }

    static CameraMatchData () {
    }

    public virtual void Start () {
        this.fPCamera = UnityEngine.Camera.main.gameObject;
        // Start replaces any targetPos or targetLook set in the inspector with this object's own
        // transform.
        this.targetPos = this.gameObject.transform;
        this.targetLook = this.gameObject.transform;
        this.compass = UnityEngine.GameObject.Find("iCompass");
    }

    /// <summary>
    /// After a save load, clears the pause, touch and conversation-freeze flags; while set, these
    /// would keep this Update and CameraMatch.Update idle.
    /// </summary>
    public virtual void OnDeserialized () {
        ToggleMenu.paused = false;
        LevelStartCutscene.disableTouches = false;
        Conversation.freezeDuring = false;
    }

    public virtual void Update () {
        if (Inventory.inventoryToggled) return;
        if (Conversation.theresAConvoOn) return;
        if (CameraMatchData.cutScene) return;
        if (Profile.iStatusOn) return;
        if (ToggleMenu.paused) return;
        if (TouchLook.rotatingCamera) return;
        if (Compass1.movementStopped) return;
        if (Tutorial.TutorialIsOn) return;
        if (!ToggleMenu.moveIsOk) return;
        if (this.focusCamera) {
            this.StartCoroutine(DoTheJob());
            this.focusCamera = false;
        }
        foreach (UnityEngine.Touch touch in UnityEngine.Input.touches) {
            // touchTime is one field shared by all touches, so a release counts as a tap only if
            // it comes within 0.5 s of the latest touch that began.
            if (touch.phase == UnityEngine.TouchPhase.Began) this.touchTime = UnityEngine.Time.time;
            if ((touch.phase == UnityEngine.TouchPhase.Ended) || (touch.phase == UnityEngine.TouchPhase.Canceled)) if (!(UnityEngine.Time.time - this.touchTime > 0.5f)) {
                UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(touch.position);
                // The hit object's name, not its identity, decides the match, so another object
                // with the same name also triggers this one.
                if (UnityEngine.Physics.Raycast(ray, out this.hit, 30)) if (this.hit.transform.name == this.gameObject.name) this.focusCamera = true;
            }
        }
    }

    public virtual IEnumerator DoTheJob () {
        // Refuses to start while another move is running.
        if (CameraMatch.matchIsOn) yield break;
        if (this.compass) this.compass.SendMessage("TurnOffCheck");
        if (this.doRotation) CameraMatch.doRotation = true;
        CameraMatch.matchIsOn = true;
        CameraMatchData.cameraBusy = true;
        ((CameraMatch) this.fPCamera.GetComponent(typeof(CameraMatch))).targetPos = this.targetPos;
        ((CameraMatch) this.fPCamera.GetComponent(typeof(CameraMatch))).targetLook = this.targetLook;
        ((CameraMatch) this.fPCamera.GetComponent(typeof(CameraMatch))).matchTime = this.matchTime;
        // matchIsOn is already set during this delay, so a second DoTheJob that arrives now is
        // refused.
        yield return new UnityEngine.WaitForSeconds(this.matchDelay);
        this.fPCamera.SendMessage("Match");
    }

    public virtual void Main () {
    }
}
