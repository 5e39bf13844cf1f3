/*
 * Fills the inherited images array with the sprites under folderPath in Resources when the array
 * is empty, first at Start and again on each later enable.
 */
using UnityEngine;

/// <summary>
/// Use this to update sprites runtime.
/// </summary>
public class ResourceImageBlinker : ImageBlinker
{
    public string folderPath;

    private bool isStarted;

    protected void Start()
    {
        isStarted = true;
        Initialize();
    }

    protected void OnEnable()
    {
        base.OnEnable();

        // isStarted skips the enable that comes before Start.
        if (isStarted)
        {
            Initialize();
        }
    }

    void Initialize()
    {
        if (images == null || images.Length == 0)
        {
            images = Resources.LoadAll<Sprite>(folderPath);
        }
    }

    protected void OnDisable()
    {
        base.OnDisable();
    }
}
