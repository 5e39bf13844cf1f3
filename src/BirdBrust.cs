/*
 * Component that exposes a single public, parameterless StartAgain method.
 */
using UnityEngine;
using Welrinor;

public class BirdBrust : MonoBehaviour 
{
    public void StartAgain()
    {
    }
}
