/*
 * Switches which object in states is active by index, deactivating the previously tracked one and
 * remembering the new index.
 */
using UnityEngine;

public class UIStateElement : MonoBehaviour
{
    public Canvas elementCanvas;
    [SerializeField]
    private int startState = 0;
    public GameObject[] states = new GameObject[0];
    int m_currentState = 0;
    public virtual void SetState(int state)
    {
        // Out-of-range indices are ignored and the current state is left unchanged.
        if (states.Length > state && state >= 0)
        {
            if (elementCanvas)
            {
                elementCanvas.enabled = false;
            }
            // Only the tracked object is turned off, so other entries keep whatever active flag
            // they already had.
            states[m_currentState].SetActive(false);
            states[state].SetActive(true);

            if (elementCanvas)
            {
                elementCanvas.enabled = true;
            }
            m_currentState = state;
        }
    }

    /// <summary>
    /// Applies startState once for each non-null entry; repeated calls switch to the same state and
    /// leave the result unchanged.
    /// </summary>
    public void OnApplyPrefab()
    {
        for (int i = 0; i < states.Length; i++)
        {
            if (states[i] != null)
            {
                SetState(startState);
            }
        }
    }
}
