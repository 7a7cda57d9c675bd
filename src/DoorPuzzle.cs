/*
 * Keeps an internal counter, num, which Start sets to 1 and nothing in this class changes
 * afterward.
 */
using UnityEngine;
using UnityScript.Lang;

[System.Serializable]
public class DoorPuzzle : UnityEngine.MonoBehaviour
{
    internal int num;

    public DoorPuzzle () {
    }

    public virtual void Start () {
        this.num = 1;
    }

    public virtual void Main () {
    }
}
