using UnityEngine;

/// <summary>
/// The outline mesh of a build zone; its colour shows whether the zone can take the building
/// being placed.
/// </summary>
public class GeneratedMesh : MonoBehaviour
{
    [SerializeField]
    private Color m_Color = Color.white;

    public Color color
    {
        get { return m_Color; }
        set
        {
            m_Color = value;
            SpriteRenderer spriteRenderer = GetComponent<SpriteRenderer>();
            if (spriteRenderer != null)
                spriteRenderer.color = value;
        }
    }
}
