/*
 * Keeps this particle system animating while Time.timeScale is zero by stepping it by hand with
 * unscaled time.
 */
using UnityEngine;
 
[RequireComponent(typeof(ParticleSystem))] 
public class UnscaledParticleSystem : MonoBehaviour
{
	void Awake()
	{
		ps = GetComponent<ParticleSystem>();
        if (Time.timeScale == 0f && Application.isPlaying)
        {
            // Restarts the system and its children at time zero.
            ps.Simulate(0f, true, true);
        }
	}
	
	void Update()
	{
        if (Time.timeScale == 0f && Application.isPlaying)
        {
            ps.Simulate(Time.unscaledDeltaTime, true, false);
        }
         
	}
	
	private ParticleSystem ps;
}
