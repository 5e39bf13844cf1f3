/*
 * A scene-safe singleton type that declares no members of its own.
 */
using Welrinor;
using UnityEngine;

public class EditoThemeTester : WelrinorSingletonSafe<EditoThemeTester>
{
}
