/*
 * Empty edit-mode component with no fields or behaviour.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditoLevelsDifficultyFixer : MonoBehaviour
{
}
