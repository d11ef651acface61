/*
 * Generic holder for a list of UI clouds. Update counts a timer down and, whenever it drops below
 * zero, calls UpdateClouds and resets it to delay, so with delay 1 the clouds refresh about once a
 * second. m_time starts at zero, so the first refresh happens on the first frame. Subclasses
 * override UpdateClouds to add clouds and override Init for setup, which runs from Start.
 */
using System.Collections.Generic;
using UnityEngine;

public class CloudManager<T> : MonoBehaviour where T : UICloud
{
    public T cloudTemplate;

    [SerializeField]
    protected List<T> clouds = new List<T>();

    public float delay = 1f;

    private float m_time;

    public virtual void UpdateClouds()
    {
        for (int i = 0; i < clouds.Count; i++)
        {
            T c = clouds[i];
            // Unity's overloaded bool test is false for destroyed objects, so clouds that
            // destroyed themselves are dropped from the list here.
            if(!c)
            {
                clouds.RemoveAt(i);
            }
            else
            {
                c.UpdateCloud();
            }
        }
    }

    public virtual void HideClouds()
    {
        for (int i = 0; i < clouds.Count; i++)
        {
            T c = clouds[i];
            c.HideCloud();
        }
    }

    public virtual void ShowClouds()
    {
        for (int i = 0; i < clouds.Count; i++)
        {
            T c = clouds[i];
            c.ShowCloud();
        }
    }

    protected virtual void Init()
    {
            
    }

    void Start()
    {
        Init();
    }

    void Update()
    {
        m_time -= Time.deltaTime;

        if(m_time < 0)
        {
            UpdateClouds();
            m_time = delay;
        }
    }
}
