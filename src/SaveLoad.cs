/*
 * Declares an empty component with no fields or methods.
 */
#pragma warning disable 219
using UnityEngine;

public class SaveLoad : MonoBehaviour
{
}
