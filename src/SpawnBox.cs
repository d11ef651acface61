using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// A box a new character jumps out of: it plays its opening animation, raises OnComplete and
/// removes itself.
/// </summary>
public class SpawnBox : MonoBehaviour
{
    public const string OPEN_STATE = "Open";

    public Animator animator;

    /// <summary>
    /// Seconds from the box appearing to the character coming out.
    /// </summary>
    public float openDuration = 1f;

    public event Action OnComplete;

    private IEnumerator Start()
    {
        if (animator != null)
            animator.Play(OPEN_STATE);

        yield return new WaitForSeconds(openDuration);

        EventHelper.SafeCall(OnComplete);
        Destroy(gameObject);
    }
}
