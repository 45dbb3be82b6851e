using UnityEngine;

/// <summary>
/// One row of a ListView. Setting DataContext raises OnDataContextChanged so the row can show it.
/// </summary>
public class ListItem : MonoBehaviour
{
    private object dataContext;

    public object DataContext
    {
        get { return dataContext; }
        set
        {
            var old = dataContext;
            dataContext = value;
            OnDataContextChanged(old, value);
        }
    }

    protected virtual void OnDataContextChanged(object oldData, object newData)
    {
    }

    public void SetSize(Vector2 size)
    {
        ((RectTransform)transform).sizeDelta = size;
    }

    public void SetPosition(float x, float y)
    {
        transform.localPosition = new Vector3(x, y, transform.localPosition.z);
    }
}

/// <summary>
/// Brings a list back into bounds; returns true while it is still moving.
/// </summary>
public delegate bool SpringAction();

public enum ListViewScrollingMode
{
    None,
    Horizontal,
    Vertical,
    Both
}
