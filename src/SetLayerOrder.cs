/*
 * At Start, puts this object's Renderer on the UI sorting layer with order 7.
 */
using UnityEngine;

public class SetLayerOrder : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        Renderer rend = GetComponent<Renderer>();
        rend.sortingLayerName = "UI";
        rend.sortingOrder = 7;
    }
}
