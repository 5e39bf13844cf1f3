/*
 * Moves a paint drop along a bending path onto a target bubble, then splashes and recolors it.
 * Setting ColorID picks the textures and the bend side. Update moves the drop only while isAlive
 * is set, and a lost target destroys the drop.
 */
using UnityEngine;
using SA;
using Welrinor;

public class PaintPowerupDrop : MonoBehaviour
{
    public bool isAlive = false;
    public Bubble target = null;

    [SerializeField]
    int colorID = 0;
    /// <summary>
    /// ColorID is 1-based outside and 0-based in colorID, and values of 0 or less map to index 6.
    /// For example, setting 3 uses index 2 of each texture array.
    /// </summary>
    public int ColorID { get { return colorID + 1; } 
        set{ colorID = (value>0)? value -1 : 6; 
            dropMat.mainTexture = dropSprites[colorID];
            splashMat.mainTexture = splashSprites[colorID];
            splashDropMat.mainTexture = slpashDropSprites[colorID];
            transform.GetChild(0).GetComponent<SpriteRenderer>().sprite = slpashDropSprites[colorID].ToSprite();
            // offset has a size from 0.5 to 1.5 and a random sign, which chooses the side the path
            // bends to.
            offset = (Random.value + 0.5f) * Mathf.Sign(Random.Range(-10, 10));
        }
    }

    [SerializeField]
    float speed = 2;
    [SerializeField]
    float threshold = 0.01f;
    [SerializeField]
    float distSpeedFactor = 0.01f;
    [SerializeField]
    WelrinorAudioSource audioSource;
    [SerializeField]
    float curveFactor = 1;
    [SerializeField]
    Material dropMat;
    [SerializeField]
    Texture2D[] dropSprites;
    [SerializeField]
    Material splashMat;
    [SerializeField]
    Texture2D[] splashSprites;

    [SerializeField]
    Material splashDropMat;
    [SerializeField]
    Texture2D[] slpashDropSprites;

    float dist = 0;
    float offset = 0;
    Vector3 targetPos;
    Vector3 dir = Vector3.zero;

    void Update()
    {
        if (!isAlive)
            return;

        if (target == null)
        {
            Destroy(gameObject, 0);
            return;
        }

        dir = (target.transform.position - transform.position).normalized;
        dist = Vector3.Distance(transform.position, target.transform.position) ;
        // The aim point sits beside the target by offset * dist * curveFactor and half the
        // distance back toward the drop. It bends the path and closes in on the target as dist
        // shrinks.
        targetPos = target.transform.position + Vector3.right * offset * dist * curveFactor - dir * dist/2;
        // The step scales with the remaining distance. With dist 5 and the default factors, the
        // drop moves 5 * 0.01 * 2 = 0.1 units per second, slowing as it nears.
        transform.position = Vector3.MoveTowards(transform.position, targetPos, dist * distSpeedFactor * speed * Time.deltaTime);
        transform.up = ((targetPos*2 + target.transform.position)/3 - transform.position).normalized;

        if (dist < threshold)
        {
            isAlive = false;

            if (WelrinorRandom.getRandomWeightageBool(40))
                audioSource.Play(WelrinorSingletonSafe<BaseManager>.Instance.sfxOther.paintSplash, 0.5f);

            transform.position = target.transform.position;
            transform.GetChild(1).gameObject.SetActive(true);
            transform.GetChild(0).gameObject.SetActive(false);
            // Shows the splash child, recolors after 0.1 s and destroys the drop at 0.3 s, so the
            // color lands before the object is gone.
            Invoke("ApplyColor", 0.1f);
            Destroy(gameObject, 0.3f);
        }
    }

    void ApplyColor()
    {
        if (target == null) { return; }
        // Passes the 1-based ColorID. Nothing changes when the mapped id equals the current one.
        var repColor = MapData.GetReplacedBubbleId(target.originalId, ColorID);
        if (repColor == target.originalId) { return; }
        target.SetBubbleColor(repColor, false);
    }
}
