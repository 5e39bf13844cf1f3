/*
 * Drives the update prompt panel: it toggles the close button, tweens the panel in and out, and
 * opens the store page. It hands control back through onClose once the close tween finishes.
 */
using Welrinor;
using UnityEngine;
using UnityEngine.Events;

public class UpdateUIContent : MonoBehaviour
{
    [SerializeField] WelrinorButtonInteractable btnClose = null;
    [SerializeField] PlaneTweener planeTweener = null;

    public UnityAction onClose;

    public void Show(bool showCloseButtom = false)
    {
        this.btnClose.IsInteractable = showCloseButtom;
        this.btnClose.gameObject.SetActive(showCloseButtom);
        planeTweener.Show(null);
    }

    public void Close()
    {
        // onClose runs from the tween's completion callback, before the panel is deactivated.
        planeTweener.Close(delegate ()
        {
            if (onClose != null)
            {
                onClose();
            }
            gameObject.SetActive(false);
        });
    }

    public void ShowStorePage()
    {
        Application.OpenURL(Communicator.STORE_PAGE);
    }
}
