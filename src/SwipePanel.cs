using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A panel of items side by side, one of them focused. With lastFocusedItemIndexKey set, the focused
/// index is kept in PlayerPrefs.
/// </summary>
public class SwipePanel : MonoBehaviour
{
    public List<Transform> items = new List<Transform>();
    public int focusedItemIndex;
    public string lastFocusedItemIndexKey = string.Empty;
    public float itemSpacing = 10f;

    /// <summary>
    /// Takes the focused index saved under lastFocusedItemIndexKey.
    /// </summary>
    public void UpdateSavedSelectedIndex()
    {
        if (!string.IsNullOrEmpty(lastFocusedItemIndexKey))
        {
            focusedItemIndex = PlayerPrefs.GetInt(lastFocusedItemIndexKey, 0);
        }
    }

    public void ClearAll()
    {
        foreach (var item in items)
        {
            if (item != null)
            {
                Destroy(item.gameObject);
            }
        }
        items.Clear();
        focusedItemIndex = 0;
    }

    /// <summary>
    /// Places the items in a row under the panel and keeps the focus in range.
    /// </summary>
    public void SetItemList(List<Transform> newItems)
    {
        items = newItems;
        for (int i = 0; i < items.Count; i++)
        {
            items[i].SetParent(transform, false);
            items[i].localPosition = new Vector3(i * itemSpacing, 0, 0);
        }
        focusedItemIndex = Mathf.Clamp(focusedItemIndex, 0, Mathf.Max(0, items.Count - 1));
    }

    void OnDisable()
    {
        if (!string.IsNullOrEmpty(lastFocusedItemIndexKey))
        {
            PlayerPrefs.SetInt(lastFocusedItemIndexKey, focusedItemIndex);
            PlayerPrefs.Save();
        }
    }
}
