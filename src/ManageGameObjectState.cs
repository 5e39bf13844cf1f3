/*
 * Keeps two groups of objects in step with this component: enabling it shows enableObjects and
 * hides disableObjects, and disabling it reverses both.
 */
using UnityEngine;

public class ManageGameObjectState : MonoBehaviour
{
    [SerializeField] private GameObject[] enableObjects;
    [SerializeField] private GameObject[] disableObjects;

    void Start()
    {

    }

    void Update()
    {

    }

    void OnEnable()
    {
        // An empty array leaves that group untouched.
        for (int i = 0; i < enableObjects.Length; i++)
        {
            enableObjects[i].SetActive(true);
        }
        for (int i = 0; i < disableObjects.Length; i++)
        {
            disableObjects[i].SetActive(false);
        }

    }

    /// <summary>
    /// Also runs when the object is destroyed, so both groups flip back then.
    /// </summary>
    void OnDisable()
    {
        for (int i = 0; i < enableObjects.Length; i++)
        {
            enableObjects[i].SetActive(false);
        }
        for (int i = 0; i < disableObjects.Length; i++)
        {
            disableObjects[i].SetActive(true);
        }
    }
}
