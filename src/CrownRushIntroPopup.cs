/*
 * An empty Unity component that declares no fields or methods.
 */
using UnityEngine;
using UnityEngine.UI;
using Welrinor;
using Welrinor.CrownRush;

public class CrownRushIntroPopup : MonoBehaviour
{
}
