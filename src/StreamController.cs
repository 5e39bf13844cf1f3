/*
 * Sets the particle start lifetime once at Awake from the resolution factor; Mathf.Lerp clamps
 * that factor, so 0 gives the max and 1 the min.
 */
using UnityEngine;

public class StreamController : MonoBehaviour
{
    [SerializeField] private float maxStartLifeTime;
    [SerializeField] private float minStartLifeTime;

    void Awake()
    {
        ParticleSystem targetSystem = GetComponent<ParticleSystem>();

        targetSystem.startLifetime = Mathf.Lerp(maxStartLifeTime, minStartLifeTime, Welrinor.WelrinorUILib.GetMyLerpResolution(false));
        
    }


}
