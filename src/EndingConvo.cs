/*
 * Chooses the closing conversation from three survivor flags a tenth of a second after Start. It
 * picks BadEnding when kAlive, rAlive and jAlive are all false, GoodEnding when all three are
 * true, and MixedEnding otherwise, and sets that object's Conversation.startConvo.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class EndingConvo : UnityEngine.MonoBehaviour
{
    public EndingConvo () {
    }

    public virtual void Start () {
        this.StartCoroutine(ConvoEnd());
    }

    public virtual IEnumerator ConvoEnd () {
        yield return new UnityEngine.WaitForSeconds(0.1f);
        // Example: kAlive true, rAlive false and jAlive true match neither test, so MixedEnding
        // starts.
        if (!Profile.kAlive && !Profile.rAlive && !Profile.jAlive) ((Conversation) UnityEngine.GameObject.Find("BadEnding").GetComponent(typeof(Conversation))).startConvo = true;
        else if (Profile.kAlive && Profile.rAlive && Profile.jAlive) ((Conversation) UnityEngine.GameObject.Find("GoodEnding").GetComponent(typeof(Conversation))).startConvo = true;
        else ((Conversation) UnityEngine.GameObject.Find("MixedEnding").GetComponent(typeof(Conversation))).startConvo = true;
    }

    public virtual void Main () {
    }
}
