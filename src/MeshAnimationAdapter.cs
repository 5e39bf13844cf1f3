/*
 * Copies the public color onto this object's TextMesh every frame, in edit mode too, so animating
 * the field drives the text colour; Start first seeds the field from the mesh's current colour.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class MeshAnimationAdapter : MonoBehaviour {

    private TextMesh textMesh;
    public  Color  color       = Color.white;

    // Use this for initialization
    void Start () {
        textMesh = this.GetComponent<TextMesh>();

        if(textMesh != null)
        {
            color = textMesh.color;
        }
    }
    
    // Update is called once per frame
    void Update () {

        DoUpdate();
    }

    private void DoUpdate()
    {
        if(textMesh != null && textMesh.color != color && textMesh.color != color)
        {
            textMesh.color = color;
        }
    }
}
