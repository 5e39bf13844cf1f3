/*
 * Edit-mode helper driven by two inspector checkboxes: ticking one runs its action once on the
 * next Update and clears the box. Both actions touch only children named WorldSprite followed by a
 * number, and use that number as the level.
 */
using UnityEngine;

[ExecuteInEditMode]
public class FixAllYPosition : MonoBehaviour {
    public UnityEngine.Sprite[] toSet;
    public bool toSetYpos;
    public bool toSetSprites;

    private const string NAME = "WorldSprite";
    private const float YSTART = 0f;
    private const float YGAP = 7.68f;

    private void Update() {
        if(toSetYpos) { toSetYpos = false; SetY(); }
        if(toSetSprites) { toSetSprites = false; SetSprites(); }
    }

    private void SetY() {
        for(int i = 0; i < transform.childCount; i++) {
            Transform child = transform.GetChild(i);
            if(child.name.StartsWith(NAME)) {
                
                // A name whose suffix isn't a number makes int.Parse throw, and the empty catch
                // skips that child without a log.
                try {
                    int level = int.Parse(child.name.Substring(NAME.Length));
                    // Stacks levels upward by YGAP: level 1 sits at 0 and WorldSprite05 at 4 ×
                    // 7.68 = 30.72.
                    float ypos = (level - 1) * YGAP;
                    
                    Debug.Log("Setting ypos for child: " + child.name + " at " + ypos);
                    
                    child.transform.localPosition = new Vector3(0, ypos, 0);
                } catch {}
            }
        }
        
        Debug.Log("---- FixAllYPosition All position set-----");
    }
    
    private void SetSprites() {
        for(int i = 0; i < transform.childCount; i++) {
            Transform child = transform.GetChild(i);
            if(child.name.StartsWith(NAME)) {
                
                try {
                    int level = int.Parse(child.name.Substring(NAME.Length));
                    // Cycles through toSet by level, e.g. with three sprites level 5 uses index 1.
                    // An empty toSet throws here, and the catch leaves the sprite unchanged.
                    int sid   = (level - 1) % toSet.Length;
                    
                    Debug.Log("Setting sprite for child: " + child.name + " at " + sid);
                    
                    child.GetComponent<SpriteRenderer>().sprite =  toSet[sid];
                } catch {}
            }
        }
        
        Debug.Log("---- FixAllYPosition All position set-----");
    }
}
