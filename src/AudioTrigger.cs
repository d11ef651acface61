/*
 * Plays the inherited emitter sound each time this UI element receives a pointer click.
 */
using UnityEngine.EventSystems;

public class AudioTrigger : AudioEmitter, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        this.PlayUISound();
    }
}
