/*
 * One tab of a ThemeUI tab bar. A click reports its tab type to the manager, and TabValueChanged
 * swaps the sprite and size to show whether this tab is selected.
 */
using UnityEngine;
using Welrinor;
using UnityEngine.UI;

public class TabButton : WelrinorButtonBase
{    
    public ThemeUI.TabType me;
    public ThemeUI manager;
    public Sprite selected;
    public Sprite unselected;
    private Image img;
   
    private void Awake()
    {
        base.Awake();
        img = GetComponent<Image>();
    }

    protected override void OnClick()
    {
        base.OnClick();
        manager.TabClicked(me);     
    }

    public void TabValueChanged(ThemeUI.TabType selectedType)
    {
        // Covers a call that arrives before Awake has cached the Image.
        if (img == null)
        {
            Awake();
        }
        if(selectedType==me)
        {
            // As the last sibling, the selected tab draws above its neighbours.
            transform.SetAsLastSibling();
            img.sprite = selected;
            GetComponent<RectTransform>().sizeDelta = new Vector2(200f,150f);
        }
        else
        {
            img.sprite = unselected;
            GetComponent<RectTransform>().sizeDelta = new Vector2(175f, 130f);
        }
    }
}
