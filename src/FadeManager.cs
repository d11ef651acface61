using DG.Tweening;
using UnityEngine;

/// <summary>
/// A full-screen cover that fades in (Fade(true)) or out (Fade(false)); once SceneLoader has
/// changed the scene it fades out. Instance is the one in the scene, or null when there is none.
/// </summary>
public class FadeManager : MonoBehaviour
{
    public static FadeManager Instance { get; private set; }

    public CanvasGroup cover;

    public float duration = 0.3f;

    private Tween m_Tween;

    private void Awake()
    {
        Instance = this;
        MonoSingleton<SceneLoader>.Instance.OnSceneChanged += OnSceneChanged;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
        if (MonoSingleton<SceneLoader>.HasInstance)
        {
            MonoSingleton<SceneLoader>.Instance.OnSceneChanged -= OnSceneChanged;
        }
    }

    private void OnSceneChanged(string lastScene, string currentScene)
    {
        Fade(false);
    }

    public void Fade(bool fadeIn)
    {
        if (m_Tween != null)
        {
            m_Tween.Kill();
        }
        cover.gameObject.SetActive(true);
        m_Tween = DOTween.To(() => cover.alpha, x => cover.alpha = x, fadeIn ? 1f : 0f, duration);
        if (!fadeIn)
        {
            m_Tween.OnComplete(() => cover.gameObject.SetActive(false));
        }
    }
}
