/*
 * In the editor, each time the component is enabled outside play mode, copies UI Image sprites
 * into world-space SpriteRenderer objects under parent. Parent's existing descendants are deleted
 * first. Then one sprite object is made per child of this transform, and the component disables
 * itself afterwards.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class EditorSpawnSprites : MonoBehaviour {
    public Transform parent;
    public bool CLEAN;
    /// <summary>
    /// Keeps only the digits of the source name and pads a single digit, e.g. "Map7" gives
    /// "WorldSprite07" and "Map12" gives "WorldSprite12".
    /// </summary>
    private string GetName(string name) {
        string number = string.Empty;
        foreach (char c in name.ToCharArray()) {
            if(char.IsNumber(c)) number += c.ToString();
        }
        if(number.Length == 1) number = "0" + number;
        return "WorldSprite" + number;
    }

    void Do() {
        Debug.Log("--- MAP SPRITING -----");
        var tr = parent.transform.GetComponentsInChildren<Transform>();
        foreach (Transform t in tr) {
            if(t == parent) continue;
            DestroyImmediate(t.gameObject);
        }
        for(int i = 0; i < transform.childCount; i++) {
            // Each child must hold its Image at the first child of its first child.
            var t = transform.GetChild(i).GetChild(0).GetChild(0);
            GameObject go = new GameObject();
            go.name = GetName(t.name);
            go.AddComponent<SpriteRenderer>().sprite = t.GetComponent<Image>().sprite;
            go.transform.SetParent(parent);
            go.transform.position = t.position;
            go.GetComponent<SpriteRenderer>().sortingOrder = -2;
            go.transform.localScale = 1.23f * Vector3.one;
            t.GetComponent<Image>().enabled = false;
            // With CLEAN set, the source Image and this component are destroyed, so the conversion
            // can't run again.
            if(CLEAN) DestroyImmediate(t.GetComponent<Image>());
        }
        enabled = false;
        if(CLEAN) DestroyImmediate(this);
    }

    void OnEnable() {
        if(!Application.isPlaying) {
            Do();
        }
    }
}
