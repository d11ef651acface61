/*
 * Pools notification elements by type and stacks the visible ones. Each ShowNotification pops an
 * element from the pool for its type, and OnElementDisable pushes it back. m_count tracks how many
 * are showing and scales both the display time and the offset of each new one.
 */
using System.Collections.Generic;
using Assets.Scripts.Cutscene;
using UnityEngine;


public class UIQuestNotification : MonoBehaviour
{
    private int m_count = 0;

    [Expanded]
    public UIQuestNotificationElementArraySO templates;

    public Vector2 offset;

    private Dictionary<string, ObjectsPool<UIQuestNotificationElement>>
        m_elementsPool = new Dictionary<string, ObjectsPool<UIQuestNotificationElement>>();

    // Use this for initialization
    void Start ()
    {
        foreach (UIQuestNotificationElement element in templates.array) {
            element.m_parent = this;
            m_elementsPool.Add(element.type,
                    new ObjectsPool<UIQuestNotificationElement>(element, transform));
        }
    }

    public void ShowNotification (string type, Sprite sprite, string text, float duration, bool right)
    {
        // The type must match a template type registered in Start; an unknown type throws
        // KeyNotFoundException.
        UIQuestNotificationElement e = m_elementsPool[type].Pop();
        m_count++;
        // With duration 1 and offset (0, 50), the third visible notification lasts 3 and is offset
        // by (0, 150).
        duration *= m_count;
        e.ShowNotification(sprite, text, duration, right, offset * m_count);
    }

    public void OnElementDisable(UIQuestNotificationElement element)
    {
        m_elementsPool[element.type].Push(element);
        m_count--;
    }

}
