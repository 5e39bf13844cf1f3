/*
 * Copies the gameplay controller's remaining-bubble text into its own label once at Start; later
 * changes are not mirrored.
 */
using UnityEngine;
using UnityEngine.UI;

public class BubbleCountUpdater : MonoBehaviour
{
    [SerializeField]
    private Text countText = null;
    private void Start()
    {
        countText.text = GameplayController.Instance.txtRemainingBubble.text;
    }
    private void Update()
    {
        
    }
}
