/*
 * Shows a coin count, formatted by WelrinorStringLib, in the first child Text found in Awake.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.UI;

public class CoinsUI : MonoBehaviour
{
    Text text;

    public void Set(int value)
    {
        if (text != null) text.text = WelrinorStringLib.getNumberString(value);
    }

    private void Awake()
    {
        text = GetComponentInChildren<Text>();
    }
}
