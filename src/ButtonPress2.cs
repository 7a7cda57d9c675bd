/*
 * Reads a four-digit code that the player taps on keypad buttons, each of which carries this
 * component, and keeps its own static slots separate from ButtonPress. A released touch whose ray
 * hits a button's own collider within 2 units stores the button's name in the next of four slots
 * and spawns a marker at pos1 to pos4. The fourth entry starts CorrectCheck. For but4, but6, but8,
 * but0 that runs a timed cutscene which moves jason, swaps props and starts his conversation; any
 * other code is cleared after one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ButtonPress2 : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject insNumber;
    [System.NonSerialized]
    public static int positionHolder = 1;
    public UnityEngine.GameObject pos1;
    public UnityEngine.GameObject pos2;
    public UnityEngine.GameObject pos3;
    public UnityEngine.GameObject pos4;
    [System.NonSerialized]
    public static string number1 = string.Empty;
    [System.NonSerialized]
    public static string number2 = string.Empty;
    [System.NonSerialized]
    public static string number3 = string.Empty;
    /// <summary>
    /// Name of the fourth button tapped; compared with but0 in CorrectCheck.
    /// </summary>
    [System.NonSerialized]
    public static string number4 = string.Empty;
    UnityEngine.RaycastHit hit;
    [System.NonSerialized]
    public static bool buttonsReady = true;
    /// <summary>
    /// jason is moved to a fixed spot on success and has its Conversation started, and idleAxe is
    /// activated at that point.
    /// </summary>
    public UnityEngine.GameObject jason;
    public UnityEngine.GameObject idleAxe;

    public ButtonPress2 () {
    }

    public virtual void Start () {
        // Statics persist across scene loads, so Start restores slot one and enables input.
        ButtonPress2.positionHolder = 1;
        ButtonPress2.buttonsReady = true;
    }

    public virtual void Update () {
        if (!ButtonPress2.buttonsReady) return;
        if (Inventory.inventoryToggled) return;
        // Only released touches count, and a tap registers only on the button whose name equals
        // the hit collider's name.
        foreach (UnityEngine.Touch touch in UnityEngine.Input.touches) if (touch.phase == UnityEngine.TouchPhase.Ended) {
            UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(touch.position);
            if (UnityEngine.Physics.Raycast(ray, out this.hit, 2.0f)) if (this.hit.collider.name == this.gameObject.name) {
                    UnityEngine.GameObject.Find("Group88").GetComponent<UnityEngine.AudioSource>().Play();
                    // Example: taps on but4, but6, but8 and but0 fill number1 to number4 in turn,
                    // and the fourth tap also starts CorrectCheck.
                    if (ButtonPress2.positionHolder == 1) {
                        ButtonPress2.number1 = this.name;
                        UnityEngine.GameObject marker1 = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(this.insNumber, this.pos1.transform.position, this.pos1.transform.rotation);
                        marker1.name = "newNum1";
                    }
                    else if (ButtonPress2.positionHolder == 2) {
                        ButtonPress2.number2 = this.name;
                        UnityEngine.GameObject marker2 = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(this.insNumber, this.pos2.transform.position, this.pos2.transform.rotation);
                        marker2.name = "newNum2";
                    }
                    else if (ButtonPress2.positionHolder == 3) {
                        ButtonPress2.number3 = this.name;
                        UnityEngine.GameObject marker3 = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(this.insNumber, this.pos3.transform.position, this.pos3.transform.rotation);
                        marker3.name = "newNum3";
                    }
                    else if (ButtonPress2.positionHolder == 4) {
                        ButtonPress2.number4 = this.name;
                        UnityEngine.GameObject marker4 = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(this.insNumber, this.pos4.transform.position, this.pos4.transform.rotation);
                        marker4.name = "newNum4";
                        this.StartCoroutine(CorrectCheck());
                    }
                    else {
                        // Taps while positionHolder is 5 leave the touch loop without
                        // incrementing.
                        break;
                    }                
                    ButtonPress2.positionHolder++;
                }
        }
    }

    public virtual IEnumerator CorrectCheck () {
        if (ButtonPress2.number1 == "but4" && ButtonPress2.number2 == "but6" && ButtonPress2.number3 == "but8" && ButtonPress2.number4 == "but0") {
            // These steps run before input is locked: they stop iWatch, enable CardReaderPuzzle2's
            // collider and disable table_lowpoly's, which changes what later raycasts can hit.
            UnityEngine.GameObject.Find("iWatch").SendMessage("WinStop");
            UnityEngine.GameObject.Find("CardReaderPuzzle2").GetComponent<UnityEngine.Collider>().enabled = true;
            UnityEngine.GameObject.Find("CardReaderPuzzle2").GetComponent<UnityEngine.AudioSource>().Play();
            UnityEngine.GameObject.Find("table_lowpoly").GetComponent<UnityEngine.Collider>().enabled = false;
            ButtonPress2.buttonsReady = false;
            UnityEngine.GameObject.Find("CutScene").SendMessage("DoTheJob");
            yield return new UnityEngine.WaitForSeconds(2.0f);
            UnityEngine.GameObject.Find("Restraint_RF").GetComponent<UnityEngine.Animation>().Play();
            UnityEngine.GameObject.Find("Restraint_RF").GetComponent<UnityEngine.AudioSource>().Play();
            yield return new UnityEngine.WaitForSeconds(1.0f);
            UnityEngine.Camera.main.SendMessage("fadeOut");
            UnityEngine.GameObject.Find("CutScene2").SendMessage("DoTheJob");
            yield return new UnityEngine.WaitForSeconds(1.0f);
            // Transform.position returns a copy, so each axis is changed and written back in turn,
            // ending at (-92.349, -7.0787, -18.228).
            UnityEngine.Vector3 position = this.jason.transform.position;
            position.x = -92.349f;
            this.jason.transform.position = position;
            position = this.jason.transform.position;
            position.y = -7.0787f;
            this.jason.transform.position = position;
            position = this.jason.transform.position;
            position.z = -18.228f;
            this.jason.transform.position = position;
            this.idleAxe.SetActive(true);
            // GameObject.Find skips inactive objects, so JasonBloody and Dragon Axe must still be
            // active when this runs.
            UnityEngine.GameObject.Find("JasonBloody").SetActive(false);
            UnityEngine.GameObject.Find("Dragon Axe").SetActive(false);
            UnityEngine.Camera.main.SendMessage("fadeIn");
            ((Conversation) this.jason.GetComponent(typeof(Conversation))).startConvo = true;
            // Clearing matchIsOn lets CameraMatchData.DoTheJob start camera moves again.
            CameraMatch.matchIsOn = false;
        }
        else { 
            // On failure the error sound plays, the four markers are destroyed after one second,
            // and the slots are emptied at once.
            UnityEngine.GameObject.Find("crScreen").GetComponent<UnityEngine.AudioSource>().Play();
            UnityEngine.Object.Destroy(UnityEngine.GameObject.Find("newNum1"), 1.0f);
            UnityEngine.Object.Destroy(UnityEngine.GameObject.Find("newNum2"), 1.0f);
            UnityEngine.Object.Destroy(UnityEngine.GameObject.Find("newNum3"), 1.0f);
            UnityEngine.Object.Destroy(UnityEngine.GameObject.Find("newNum4"), 1.0f);
            ButtonPress2.number1 = string.Empty;
            ButtonPress2.number2 = string.Empty;
            ButtonPress2.number3 = string.Empty;
            ButtonPress2.number4 = string.Empty;
            yield return new UnityEngine.WaitForSeconds(1.0f);
            // Input reopens only after the wait, so the markers have gone by then.
            ButtonPress2.positionHolder = 1;
        }        
    }

    public virtual void Main () {
    }
}
