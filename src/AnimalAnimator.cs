/*
 * Sets a mascot Animator's Show bool, ignoring calls while the object is destroyed or inactive.
 */
using UnityEngine;

public class AnimalAnimator : MonoBehaviour
{
    public Animals me;

    private Animator anim;

    void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public void StartAnim()
    {
        SetVal(true);
    }

    public void StopAnim()
    {
        SetVal(false);
    }

    void SetVal(bool val)
    {
        if (this == null ||
            anim == null ||
            anim.gameObject == null ||
            !anim.gameObject.activeInHierarchy)
            return;

        // An Animator that is not yet initialised is rebound first, so that the bool is applied.
        if(!anim.isInitialized){
            anim.Rebind();
        }
        anim.SetBool("Show",val);
    }
}
