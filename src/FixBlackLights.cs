/*
 * After a save load, colors this light blue unless the Zodiac_Triangles object sits at a y of -299
 * or lower.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class FixBlackLights : UnityEngine.MonoBehaviour
{
    public FixBlackLights () {
    }

    public virtual void OnDeserialized () {
        if (!(UnityEngine.GameObject.Find("Zodiac_Triangles").transform.position.y <= -299)) this.GetComponent<UnityEngine.Light>().color = UnityEngine.Color.blue;	
    }

    public virtual void Main () {
    }
}
