using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The level page swipe, beside LevelPanelController: a horizontal swipe of at least fMinSwipe
/// pages the strip (finger to the left shows the next page, to the right the previous one).
/// Ignored while disabled (LevelPanelController.DisableClickEvent).
/// </summary>
public class FingerEvent : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    public float fMinSwipe = 50f;
    private Vector2 startPos;

    public void OnBeginDrag(PointerEventData eventData)
    {
        startPos = eventData.position;
    }

    // Unity sends begin and end drag only to an object that handles the drag itself.
    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (!enabled) return;
        float dx = eventData.position.x - startPos.x;
        if (dx <= -fMinSwipe)
        {
            LevelPanelController.Instance.MoveToNextPage(1);
        }
        else if (dx >= fMinSwipe)
        {
            LevelPanelController.Instance.MoveToNextPage(0);
        }
    }
}
