using System.Collections.Generic;
using UnityEngine;
using Welrinor;

/// <summary>
/// Used to show any host randomly. (UI and Sprites both.) 
/// Used for puffs and smoke when destroying an object in level.
/// </summary>
public class ShowRandomHost : MonoBehaviour
{
    public List<GameObject> hosts;
    public Vector3[] randomPositions;

    void Awake()
    {
        if (hosts == null || hosts.Count == 0)
        {
            if (hosts == null)
            {
                hosts = new List<GameObject>();
            }

            foreach (Transform child in transform)
            {
                hosts.Add(child.gameObject);
            }
        }
    }

    void OnEnable()
    {
        OnDisable();

        WelrinorRandom.pickRandom(hosts).SetActive(true);
        if (randomPositions != null && randomPositions.Length > 0)
        {
            transform.localPosition = WelrinorRandom.pickRandom(randomPositions);
        }
    }

    void OnDisable()
    {
        // For Editor to Play exit. UnityError: Object Destroyed.
        if (this == null || hosts == null) return;

        foreach (var host in hosts)
        {
            if (host != null)
            {
                host.SetActive(false);
            }
        }
    }
}
