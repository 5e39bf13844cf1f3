/*
 * Logs the object's name, screen height by width and world position once, at Start, as an error
 * entry.
 */
using UnityEngine;
using Welrinor;

public class PrintPosition : MonoBehaviour
{
    void Start()
    {
        Debug.LogError(gameObject.name + " :  Screen[" + Screen.height + "x" + Screen.width + "]: " + transform.position);
    }
}
