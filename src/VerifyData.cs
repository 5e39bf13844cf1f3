/*
 * Empty component marked to run in edit mode, with no behaviour of its own.
 */
using UnityEngine;

[ExecuteInEditMode]
public class VerifyData : MonoBehaviour
{
}
