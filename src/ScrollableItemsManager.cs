/*
 * Fills a scrolling list from ScrollableItem data, where each row is a ScrollableItemUI showing an
 * optional sprite and a text. The manager clones a template row that sits under the list content
 * and is hidden in Awake. Show keeps a growing pool of clones and reuses them. _Show destroys
 * every row and rebuilds the list, picking the header template for items marked isHeader. Both
 * finish with the list scrolled to the top.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ScrollableItem
{
    public Sprite sprite;
    public string text;

    public bool isHeader;
}

public class ScrollableItemUI : MonoBehaviour
{
    public Image img;
    public WelrinorText txt;

    public void Set(ScrollableItem item)
    {
        Set(item.sprite, item.text);
    }

    public void Set(Sprite sp, string text)
    {
        if(img != null)
        {
            img.sprite = sp;
        }
        txt.Set(text);
    }
}

public class ScrollableItemsManager : MonoBehaviour
{
    public ScrollableItemUI itemPrefab;

    [SerializeField]
    private ScrollableItemUI headerItemPrefab;

    public ScrollRect myScrollBar;

    private List<ScrollableItemUI> spawnedItems = new List<ScrollableItemUI>();

    private void Awake()
    {
        if (itemPrefab == null)
        {
            itemPrefab = GetComponent<ScrollableItemUI>();
        }

        if (itemPrefab == null)
        {
            WelrinorLog.Error(gameObject.name + " : Please add ScrollableItemUI prefab");
        }

        if(myScrollBar == null)
        {
            myScrollBar = GetComponent<ScrollRect>();
        }

        // Hidden so the template itself never appears as a row; clones copy its inactive state
        // until Show activates them.
        itemPrefab.gameObject.SetActive(false);
    }

    public void Show(List<ScrollableItem> items)
    {
        // A negative difference spawns nothing: with 5 pooled rows and 3 items, Spawn gets -2, and
        // rows 3 and 4 are then hidden below.
        Spawn(items.Count - spawnedItems.Count);

        for (int i = items.Count; i < spawnedItems.Count; ++i)
        {
            spawnedItems[i].gameObject.SetActive(false);
        }

        for (int i = 0; i < items.Count; ++i)
        {
            spawnedItems[i].Set(items[i]);
            spawnedItems[i].gameObject.SetActive(true);
        }

        // A normalized y of 1 is the top of a ScrollRect.
        myScrollBar.normalizedPosition = Vector2.up;
    }

    public void _Show(List<ScrollableItem> items)
    {
        foreach (var old in spawnedItems)
        {
            Destroy(old.gameObject);
        }
        spawnedItems.Clear();

        for (int i = 0; i < items.Count; ++i)
        {
            ScrollableItemUI spawnedItem = Instantiate(items[i].isHeader ? headerItemPrefab : itemPrefab ) as ScrollableItemUI;
            // Clones become siblings of the template and keep their local layout values.
            spawnedItem.transform.SetParent(itemPrefab.transform.parent, false);
            spawnedItems.Add(spawnedItem);
            spawnedItem.Set(items[i]);
            spawnedItem.gameObject.SetActive(true);
        }

        myScrollBar.normalizedPosition = Vector2.up;
        myScrollBar.content.anchoredPosition = new Vector2(myScrollBar.content.anchoredPosition.x, 0);       
    }

    private void Spawn (int num)
    {
        for (int i = 0; i < num; ++i)
        {
            ScrollableItemUI spawnedItem = Instantiate(itemPrefab) as ScrollableItemUI;
            spawnedItem.transform.SetParent(itemPrefab.transform.parent, false);
            spawnedItems.Add(spawnedItem);
        }    
    }
}
