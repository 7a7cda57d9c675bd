/*
 * Reads a three-digit code that the player taps on keypad buttons, each of which carries this
 * component. A released touch whose ray hits a button's own collider within 2 units stores that
 * button's object name in the next static slot and spawns a marker at pos1 to pos3. Because
 * positionHolder, number1 to number3 and buttonsReady are static, every button feeds the same
 * entry. The third entry starts CorrectCheck, which either runs the success sequence and loads
 * another level, or clears the entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class ButtonPress : UnityEngine.MonoBehaviour
{
    public UnityEngine.GameObject insNumber;
    [System.NonSerialized]
    public static int positionHolder = 1;
    public UnityEngine.GameObject pos1;
    public UnityEngine.GameObject pos2;
    public UnityEngine.GameObject pos3;
    public UnityEngine.GameObject pos4;
    public UnityEngine.GameObject setActiveOpenedContainer;
    [System.NonSerialized]
    public static string number1 = string.Empty;
    [System.NonSerialized]
    public static string number2 = string.Empty;
    [System.NonSerialized]
    public static string number3 = string.Empty;
    UnityEngine.RaycastHit hit;
    [System.NonSerialized]
    public static bool buttonsReady = true;

    public ButtonPress () {
    }

    public virtual void Start () {
        // Statics outlive a scene reload, so each button's Start puts the entry back at slot one
        // and re-enables input.
        ButtonPress.positionHolder = 1;
        ButtonPress.buttonsReady = true;
    }

    public virtual void Update () {
        if (!ButtonPress.buttonsReady) return;
        if (Inventory.inventoryToggled) return;
        // A press counts on release. Every button raycasts for every touch, but only the button
        // whose name matches the hit collider reacts.
        foreach (UnityEngine.Touch touch in UnityEngine.Input.touches) if (touch.phase == UnityEngine.TouchPhase.Ended) {
            UnityEngine.Ray ray = UnityEngine.Camera.main.ScreenPointToRay(touch.position);
            if (UnityEngine.Physics.Raycast(ray, out this.hit, 2.0f)) if (this.hit.collider.name == this.gameObject.name) {
                // The click plays for every matching tap, including one that then reaches the
                // break below.
                UnityEngine.GameObject.Find("Group88").GetComponent<UnityEngine.AudioSource>().Play();
                // Example: the first tap on but2 fills number1 and places a marker at pos1, and
                // the increment moves positionHolder to 2.
                if (ButtonPress.positionHolder == 1) {
                    ButtonPress.number1 = this.name;
                    UnityEngine.GameObject marker1 = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(this.insNumber, this.pos1.transform.position, this.pos1.transform.rotation);
                    marker1.name = "newNum1";
                }
                else if (ButtonPress.positionHolder == 2) {
                    ButtonPress.number2 = this.name;
                    UnityEngine.GameObject marker2 = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(this.insNumber, this.pos2.transform.position, this.pos2.transform.rotation);
                    marker2.name = "newNum2";
                }
                else if (ButtonPress.positionHolder == 3) {
                    ButtonPress.number3 = this.name;
                    UnityEngine.GameObject marker3 = (UnityEngine.GameObject) UnityEngine.Object.Instantiate(this.insNumber, this.pos3.transform.position, this.pos3.transform.rotation);
                    marker3.name = "newNum3";
                    this.StartCoroutine(CorrectCheck());
                }
                else {
                    // Breaking out skips the increment, so positionHolder stays at 4 while
                    // CorrectCheck is pending.
                    break;
                }                
                ButtonPress.positionHolder++;
            }
        }
    }

    /// <summary>
    /// Succeeds only for but2, but3, but8 in that order. On success it locks input and runs a timed
    /// chain of cutscene, crate and cover animations and sounds, fades out and loads the next
    /// level; it never resets positionHolder.
    /// </summary>
    public virtual IEnumerator CorrectCheck () {
        if (ButtonPress.number1 == "but2" && ButtonPress.number2 == "but3" && ButtonPress.number3 == "but8") {
            UnityEngine.GameObject.Find("CardReaderPuzzle").GetComponent<UnityEngine.AudioSource>().Play();
            ButtonPress.buttonsReady = false;
            UnityEngine.GameObject.Find("CutsceneView").SendMessage("DoTheJob");
            yield return new UnityEngine.WaitForSeconds(2.0f);
            UnityEngine.GameObject.Find("CrateSlide").GetComponent<UnityEngine.Animation>().Play();
            UnityEngine.GameObject.Find("CrateSlide").GetComponent<UnityEngine.AudioSource>().Play();
            yield return new UnityEngine.WaitForSeconds(2.0f);
            UnityEngine.GameObject.Find("Cover").GetComponent<UnityEngine.Animation>().Play();
            UnityEngine.GameObject.Find("Cover").GetComponent<UnityEngine.AudioSource>().Play();
            yield return new UnityEngine.WaitForSeconds(0.5f);
            UnityEngine.GameObject.Find("Cutscene2View").SendMessage("DoTheJob");
            yield return new UnityEngine.WaitForSeconds(1.0f);
            UnityEngine.Camera.main.SendMessage("fadeOut");
            UnityEngine.GameObject.Find("LoadLevel").SendMessage("LoadLevelA", "SurvivalIsland_UndergroundBunkerRebecca");
        }
        else { 
            UnityEngine.GameObject.Find("crScreen").GetComponent<UnityEngine.AudioSource>().Play();
            // Each marker is looked up by name now and destroyed one second later.
            UnityEngine.Object.Destroy(UnityEngine.GameObject.Find("newNum1"), 1.0f);
            UnityEngine.Object.Destroy(UnityEngine.GameObject.Find("newNum2"), 1.0f);
            UnityEngine.Object.Destroy(UnityEngine.GameObject.Find("newNum3"), 1.0f);
            ButtonPress.number1 = string.Empty;
            ButtonPress.number2 = string.Empty;
            ButtonPress.number3 = string.Empty;
            yield return new UnityEngine.WaitForSeconds(1.0f);
            // The reset comes after the one-second wait, so taps made while the old markers are
            // still visible are ignored.
            ButtonPress.positionHolder = 1;
        }
    }

    public virtual void Main () {
    }
}
