/*
 * Stress test for coroutine cleanup. Every enable starts a random number, up to 100 of each, of
 * two endless per-frame logging coroutines, and every disable stops them all with
 * StopAllCoroutines.
 */
using System.Collections;
using UnityEngine;


public class TestStopCoroutines : MonoBehaviour
{
    private int startNum = 0;

    private void OnDisable()
    {
        Debug.LogWarning("--- Stopping All ----");
        this.StopAllCoroutines();
    }

    private void OnEnable()
    {
        Debug.LogWarning("--- Starting All ----");
        // Coroutines read startNum every frame, so all running ones log the current enable count
        // rather than the one they started under.
        startNum++;
        for (int i = 0; i < 100; i++)
        {
            if(Welrinor.WelrinorRandom.getRandomWeightageBool(80))
            {
                this.StartCoroutine(this.Cor1());
            }

            if (Welrinor.WelrinorRandom.getRandomWeightageBool(65))
            {
                this.StartCoroutine(this.Cor2());
            }
        }
    }

    private IEnumerator Cor1()
    {
        Debug.LogWarning("-- Started Cor1 ---");
        while (true)
        {
            Debug.Log(startNum + " --- Cor 1 ----");
            yield return null;
        }
    }

    private IEnumerator Cor2()
    {
        Debug.LogWarning("-- Started Cor2 ---");

        while (true)
        {
            Debug.Log(startNum + " --- Cor 2 ----");
            yield return null;
        }
    }
}
