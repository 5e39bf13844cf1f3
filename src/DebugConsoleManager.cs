/*
 * A Unity component whose Start and OnGUI handlers have empty bodies.
 */
using UnityEngine;

public class DebugConsoleManager : MonoBehaviour
{
    void Start()
    {
    }

    void OnGUI()
    {
    }
}
