using UnityEngine;

/// <summary>
/// The header area of the journal's training tab; the trainings themselves are listed by
/// UITrainingItemContainer.
/// </summary>
public class UITraingTypeContainer : MonoBehaviour
{
}
