/*
 * Points the base blinker at "Dragons/<theme>/Images/Idle/" before the base OnEnable runs.
 */
using UnityEngine;

public class DragonImageBlinker : ResourceImageBlinker
{
    public EnemyTheme me;
    void OnEnable()
    {
        folderPath = GetPath();
        // The path must be set first, because the base OnEnable is called after it.
        base.OnEnable();
    }

    private string GetPath()
    {
            return "Dragons/" + me.ToString() + "/Images/Idle/";
    }
}
