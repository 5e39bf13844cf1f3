/*
 * Recycles a falling star: once its anchored y drops below -800 it respawns at x 0 and y 200–299,
 * with a random depth that sets its mass and size and a random sideways push.
 */
using UnityEngine;

public class StarParticle : MonoBehaviour {

    RectTransform rtransform;

    // Use this for initialization
    void Start()
    {
        rtransform = GetComponent<RectTransform>();
        ResetPosition();
    }

    // Update is called once per frame
    void Update()
    {
        if(rtransform.anchoredPosition.y < -800) {
            ResetPosition();
        }
    }

    void ResetPosition()
    {
        // Depth 0 gives mass 0.5 and size 0; depth 1 gives mass 0 and size 50.
        float distanceZ = Random.Range(0f, 1f);
        rtransform.GetComponent<Rigidbody2D>().mass = (1 - distanceZ) * 0.5f;
        rtransform.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        rtransform.anchoredPosition = new Vector2(0, Random.Range(200, 300));
        rtransform.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-80, 80), 0));

        int size = (int)(distanceZ * 50);
        rtransform.sizeDelta = new Vector2(size, size);
    }
}
