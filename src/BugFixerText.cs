/*
 * Declares an empty component with no fields or behaviour.
 */
using UnityEngine;
using Welrinor;
using UnityEngine.UI;

public class BugFixerText : MonoBehaviour {
}
