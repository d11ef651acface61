/*
 * Cloning helpers written as extensions on any UnityEngine.Object, so a component can call
 * this.InstantiateClone(...); the receiver itself is not used. Each overload instantiates the
 * given component's GameObject, activates it (optionally, in the RectTransform overload),
 * reparents it and copies placement from the source. The overloads differ in the parent used, the
 * values copied and where the clone lands among its siblings.
 */
using UnityEngine;
using UnityEngine.UI;

public static class InstantiateExtension
{
    /// <summary>
    /// The clone shares the source's parent, world position, rotation and scale, and is placed
    /// first among its siblings, which on a UI canvas draws it behind the others.
    /// </summary>
    public static T InstantiateClone<T>(this Object component, T item) where T : Component
    {
        T newItem = Object.Instantiate<T>(item);
        newItem.transform.SetParent(item.transform.parent);
        newItem.gameObject.SetActive(true);
        newItem.transform.position = item.transform.position;
        newItem.transform.rotation = item.transform.rotation;
        newItem.transform.localScale = item.transform.localScale;
        newItem.transform.SetAsFirstSibling();

        return newItem;
    }

    /// <summary>
    /// The caller supplies the parent; the clone is placed at the parent's position rather than the
    /// source's, with the source's rotation and scale.
    /// </summary>
    public static T InstantiateClone<T>(this Object component, T item,  Transform parent, Sibling sibling = Sibling.SetAsLastSibling) where T : Component
    {
        T newItem = Object.Instantiate<T>(item);
        newItem.transform.SetParent(parent);
        newItem.gameObject.SetActive(true);
        newItem.transform.position = parent.transform.position;
        newItem.transform.rotation = item.transform.rotation;
        newItem.transform.localScale = item.transform.localScale;

        switch (sibling)
        {
            case Sibling.SetAsFirstSibling: 
                {
                    newItem.transform.SetAsFirstSibling();
                    break;
                }
            case Sibling.SetAsLastSibling:
                {
                    newItem.transform.SetAsLastSibling();
                    break;
                }
        }

        return newItem;
    }

    /// <summary>
    /// For UI elements: anchoredPosition, anchors, scale and sizeDelta are read from the source and
    /// written back after SetParent, because SetParent keeps world position and would otherwise
    /// change these local values. The source must have a RectTransform, or the cast yields null and
    /// the first property read throws.
    /// </summary>
    public static T InstantiateClone<T>(this Object component, T item, RectTransform parent, Sibling sibling = Sibling.SetAsLastSibling, bool active = true) where T : Component
    {
        var clickedItemRect = item.transform as RectTransform;
        Vector3 itemPos = clickedItemRect.anchoredPosition;
        Vector2 itemMin = clickedItemRect.anchorMin;
        Vector2 itemMax = clickedItemRect.anchorMax;
        var itemScale = clickedItemRect.transform.localScale;
        Vector2 itemSize = clickedItemRect.sizeDelta;

        T newItem = Object.Instantiate<T>(item);
        RectTransform rect = newItem.transform as RectTransform;
        rect.SetParent(parent);
        rect.gameObject.SetActive(active);
        rect.anchoredPosition = itemPos;
        rect.anchorMin = itemMin;
        rect.anchorMax = itemMax;
        rect.localScale = itemScale;
        rect.sizeDelta = itemSize;

        // Any value other than SetAsFirstSibling places the clone last.
        if (sibling == Sibling.SetAsFirstSibling)
        {
            rect.SetAsFirstSibling();
        }
        else
        {
            rect.SetAsLastSibling();
        }

        return newItem;
    }

    /// <summary>
    /// Same as the first overload, except that the caller chooses the sibling slot.
    /// </summary>
    public static T InstantiateClone<T>(this Object component, T item, Sibling sibling) where T : Component
    {
        T newItem = Object.Instantiate<T>(item);
        newItem.transform.SetParent(item.transform.parent);
        newItem.gameObject.SetActive(true);
        newItem.transform.position = item.transform.position;
        newItem.transform.rotation = item.transform.rotation;
        newItem.transform.localScale = item.transform.localScale;

        switch (sibling)
        {
            case Sibling.SetAsFirstSibling:
                {
                    newItem.transform.SetAsFirstSibling();
                    break;
                }
            case Sibling.SetAsLastSibling:
                {
                    newItem.transform.SetAsLastSibling();
                    break;
                }
        }

        return newItem;
    }
}
