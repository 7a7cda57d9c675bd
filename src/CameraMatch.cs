/*
 * Glides the camera's object to a target transform over matchTime seconds and switches the
 * on-screen GUITextures. CameraMatchData sets targetPos, targetLook and matchTime, then sends
 * Match. Update then interpolates position each frame, rotates as well when the static doRotation
 * is set, and snaps to the target once endTime passes. MatchDone returns the camera to where Match
 * found it. The static matchIsOn marks a move in progress, and other scripts check it.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class CameraMatch : UnityEngine.MonoBehaviour
{
    internal UnityEngine.Transform targetLook;
    internal UnityEngine.Transform targetPos;
    internal UnityEngine.Vector3 source;
    internal float startTime;
    internal UnityEngine.Transform start;
    internal UnityEngine.Transform end;
    internal float endTime;
    internal float matchTime;
    internal bool matching;
    internal bool justMatched;
    internal UnityEngine.GameObject player;
    internal UnityEngine.Transform cameraStart;
    internal UnityEngine.Vector3 cameraStartRot;
    internal UnityEngine.Vector3 cameraStartPos;
    internal UnityEngine.GUITexture iMenu;
    internal UnityEngine.GUITexture iInv;
    internal UnityEngine.GUITexture iGUIx;
    internal UnityEngine.GUITexture iProfile;
    internal UnityEngine.GUITexture iCompass;
    internal UnityEngine.GameObject compass1;
    internal UnityEngine.GameObject fPCamera;
    [System.NonSerialized]
    public static bool GUIenabled = true;
    [System.NonSerialized]
    public static bool matchIsOn = false;
    [System.NonSerialized]
    public static bool miscStopTouches = false;
    [System.NonSerialized]
    public static bool doRotation = false;

    public CameraMatch () {
    }

    public virtual void Start () {
        // Statics persist across scene loads, so a new scene starts with no move in progress.
        CameraMatch.matchIsOn = false;
        this.fPCamera = this.gameObject;
        this.endTime = 2;
        // Scene objects named iMenu, iGUI, iGUIx, iProfile and iCompass must exist and carry
        // GUITextures, because the GUI methods use these references.
        this.iMenu = UnityEngine.GameObject.Find("iMenu").GetComponent<UnityEngine.GUITexture>();
        this.iInv = UnityEngine.GameObject.Find("iGUI").GetComponent<UnityEngine.GUITexture>();
        this.iGUIx = UnityEngine.GameObject.Find("iGUIx").GetComponent<UnityEngine.GUITexture>();
        this.iProfile = UnityEngine.GameObject.Find("iProfile").GetComponent<UnityEngine.GUITexture>();
        this.iCompass = UnityEngine.GameObject.Find("iCompass").GetComponent<UnityEngine.GUITexture>();
        this.compass1 = UnityEngine.GameObject.Find("iCompass");                
    }

    public virtual void Update () {
        // Conversations and the level-start cutscene pause the motion but not the clock, so a
        // pause that outlasts endTime finishes the move with a snap.
        if (!this.matching || Conversation.freezeDuring) return;
        if (LevelStartCutscene.disableTouches) return;
        if (UnityEngine.Time.time >= this.endTime) {
            // justMatched is true only after at least one interpolation frame. With matchTime 0,
            // for example, no frame interpolates and the camera is not snapped to the target.
            if (this.justMatched) {
                if (CameraMatch.doRotation) this.transform.rotation = this.targetPos.rotation;
                this.transform.position = this.targetPos.position;
                this.justMatched = false;
            }
            if (UnityEngine.Time.time >= this.endTime) {
                this.matching = false;
                CameraMatch.matchIsOn = false;
                CameraMatch.doRotation = false;
                // Turns the compass check back on after CameraMatchData turned it off for the
                // move.
                if (this.compass1) this.compass1.SendMessage("TurnOnCheck");
                UnityEngine.Debug.Log("Done Match");                
            }
        }
        else {
            // Fraction of the move elapsed since Match, because endTime is the start time plus
            // matchTime. With matchTime 2 and 0.5 s gone, progress is 0.25.
            float progress = (UnityEngine.Time.time - this.endTime + this.matchTime) / this.matchTime;
            WaveLike(progress, 9);
            this.transform.position = UnityEngine.Vector3.Lerp(this.source, this.targetPos.position, progress);
            if (CameraMatch.doRotation) {
                float distance = UnityEngine.Vector3.Distance(this.targetPos.position, this.transform.position);
                // The slerp factor is deltaTime times (5 - distance). At 1 unit it is 4 ×
                // deltaTime, and beyond 5 units it is negative, which Quaternion.Slerp clamps to
                // no turn.
                this.transform.rotation = UnityEngine.Quaternion.Slerp(this.transform.rotation, this.targetPos.rotation, UnityEngine.Time.deltaTime * (5 - distance));
            }
            this.justMatched = true;
        }
    }

    /// <summary>
    /// Applies the cosine ease (1 - cos(t·π)) / 2 the given number of times. It keeps 0, 0.5 and 1
    /// fixed and pushes other values toward the nearer end; for example, 0.25 becomes about 0.146
    /// after one pass.
    /// </summary>
    public static float WaveLike (float tStep, int iterations) {
        for (int i = 0; i < iterations; i++) {
            tStep = (1 - UnityEngine.Mathf.Cos(tStep * UnityEngine.Mathf.PI)) / 2;
        }
        return tStep;
    }

    /// <summary>
    /// endTime is set to now plus matchTime, so Update's progress runs from 0 to 1. matchTime must
    /// already be set, as CameraMatchData.DoTheJob does.
    /// </summary>
    public virtual void Match () {
        this.endTime = UnityEngine.Time.time + this.matchTime;
        this.source = this.transform.position;
        // cameraStart is this same transform; the Euler angles and position read now are what
        // MatchDone restores.
        this.cameraStart = this.transform;
        this.cameraStartRot = this.cameraStart.eulerAngles;
        this.cameraStartPos = this.cameraStart.position;                
        CameraMatch.matchIsOn = true;
        this.matching = true;
    }

    public virtual void MatchDone () {
        this.transform.position = this.cameraStartPos;
        this.transform.eulerAngles = this.cameraStartRot;
        CameraMatch.matchIsOn = false;
        // Clearing cutScene lets CameraMatchData's Update accept taps again.
        CameraMatchData.cutScene = false;
    }

    public virtual void GUIOff () {
        this.iMenu.enabled = false;
        this.iInv.enabled = false;
        this.iProfile.enabled = false;
        this.iCompass.enabled = false;
        CameraMatch.GUIenabled = false;
    }

    public virtual void GUIOn () {
        // The menu texture stays hidden while a quick-time countdown is running.
        if (!QuickTimeCountDown.countdownOn) this.iMenu.enabled = true;
        this.iInv.enabled = true;
        this.iProfile.enabled = true;
        this.iCompass.enabled = true;
        CameraMatch.GUIenabled = true;
    }

    public virtual void GUIxOn () {
        this.iGUIx.enabled = true;
        // Mirrors the texture's state into InvXGUI.iGUIxShowing for other scripts.
        InvXGUI.iGUIxShowing = true;
    }

    public virtual void GUIxOff () {
        this.iGUIx.enabled = false;
        InvXGUI.iGUIxShowing = false;
    }

    public virtual void GUIMenuOff () {
        this.iMenu.enabled = false;
        CameraMatch.GUIenabled = false;
    }

    public virtual void GUIInvOn () {
        this.iInv.enabled = true;
    }
  
    public virtual void Main () {
    }
}
