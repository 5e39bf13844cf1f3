/*
 * Loads GameObjects, AudioClips and Sprites from Resources by name, with an optional cache per
 * type. When memory is true, the first load of a name is stored, and later calls with either flag
 * return that stored entry. When memory is false, an uncached name is loaded fresh and not stored.
 * GetObj caches by default; the other two do not.
 */
using System.Collections.Generic;
using UnityEngine;
using Welrinor;

public class ResourceLoader : WelrinorSingleton<ResourceLoader>
{
    private Dictionary<string, AudioClip> loadedClips = new Dictionary<string, AudioClip>();
    private Dictionary<string, Sprite> loadedSprites = new Dictionary<string, Sprite>();
    private Dictionary<string, GameObject> loadedGameObjs = new Dictionary<string, GameObject>();

    public GameObject GetObj(string name, bool memory = true)
    {
        if (!loadedGameObjs.ContainsKey(name))
        {
            if (!memory)
            {
                return Resources.Load<GameObject>(name);
            }
            // A null result from a missing resource is stored too, so later calls return null from
            // the cache.
            loadedGameObjs.Add(name, Resources.Load<GameObject>(name));
        }
        return loadedGameObjs[name];
    }

    public AudioClip GetAudio(string name, bool memory = false)
    {
        if (!loadedClips.ContainsKey(name))
        {
            if (!memory)
            {
                return Resources.Load<AudioClip>(name);
            }
            loadedClips.Add(name, Resources.Load<AudioClip>(name));
        }
        return loadedClips[name];
    }

    public Sprite GetSprite(string name, bool memory = false)
    {
        if (!loadedSprites.ContainsKey(name))
        {
            if (!memory)
            {
                return Resources.Load<Sprite>(name);
            }
            loadedSprites.Add(name, Resources.Load<Sprite>(name));
        }
        return loadedSprites[name];
    }
}
