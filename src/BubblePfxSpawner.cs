/*
 * Plays bubble-burst and bomb particle effects. Bubble bursts come from a pool that holds 20
 * instances after Start. GetBubbleBurstParticle reuses an inactive instance or creates a new one
 * and adds it to the pool when every instance is active. Bomb bursts are made fresh on each call
 * and handed back to the caller.
 */
using UnityEngine;
using System.Collections.Generic;
using Welrinor;

public class BubblePfxSpawner : WelrinorSingletonScene<BubblePfxSpawner>
{

    #region Private Members
    [SerializeField]
    private GameObject bubbleBurstParticle;
    [SerializeField]
    private GameObject bombBurstParticle;

    [SerializeField]
    private Color[] bubbleBurstColors;
	
	[SerializeField]
	private Gradient[] bubbleBurstGradient;
    private List<GameObject> bubbleBurstParticleList = new List<GameObject>();
    #endregion

    #region LifeCycle Functions

    private void Start()
    {
        // Creates 20 bursts up front and parents them under this object so later spawns can reuse
        // them.
        for (int i = 0; i < 20; i++)
        {
            GameObject obj = Instantiate(bubbleBurstParticle) as GameObject;
            obj.transform.SetParent(this.transform, true);
            bubbleBurstParticleList.Add(obj);
        }
    }

    #endregion

    #region Public Methods
    /// <summary>
    /// Not pooled: each call instantiates a new bomb effect, activates it and returns it.
    /// </summary>
    public GameObject SpawnBombParticleEffect(Vector3 spawnPosition)
    {
		GameObject obj = Instantiate(bombBurstParticle, spawnPosition, Quaternion.identity) as GameObject;
		obj.transform.SetParent(this.transform, true);
		obj.transform.position = spawnPosition;
        obj.SetActive(true);
		return obj;
    }

    /// <summary>
    /// The index selects from both bubbleBurstColors and bubbleBurstGradient, so it must be in
    /// range for both arrays.
    /// </summary>
    public void SpawnColoredParticleEffect(int index, Vector3 spawnPosition)
    {
        GameObject obj = GetBubbleBurstParticle(spawnPosition);
        ParticleSystem temp = obj.GetComponent<ParticleSystem>();

        temp.startColor = bubbleBurstColors[index];
		

        ParticleSystem.ColorOverLifetimeModule col = temp.colorOverLifetime;
        col.color = bubbleBurstGradient[index];
        temp.Play();


    }
    #endregion

    #region Private Methods

    /// <summary>
    /// Searches the pool in order and takes the first inactive instance. Nothing here deactivates
    /// instances, so something else must return them to the pool.
    /// </summary>
    private GameObject GetBubbleBurstParticle(Vector3 spawnPosition)
    {
        foreach (GameObject obj in bubbleBurstParticleList)
        {
            if (!obj.activeSelf)
            {
                obj.transform.position = spawnPosition;
                obj.SetActive(true);
                return obj;
            }
        }
        GameObject g = Instantiate(bubbleBurstParticle, spawnPosition, Quaternion.identity) as GameObject;
		g.transform.SetParent(this.transform, true);
		g.transform.position = spawnPosition;
		bubbleBurstParticleList.Add(g);
		g.SetActive(true);
        return g;
    }
    #endregion
}
