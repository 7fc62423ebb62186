using UnityEngine;

/// <summary>
/// The precise-shot slider (AreaController routes a press on its "SlideBlock" here). Dragging moves
/// the handle (GamePanelController.slideObject, put back at local x 300, the middle, for every
/// level) along its track, and each unit of travel turns the launcher fDegreesPerUnit, clockwise
/// to the right, kept within the launcher's fArrowRotateRangeMin..fArrowRotateRangeMax.
/// </summary>
public class PreciseShotController : MonoBehaviour
{
    public float fMinX = 0f;
    public float fMaxX = 600f;
    public float fDegreesPerUnit = 0.05f;
    [HideInInspector]
    public bool canDragAndRelease;
    private BallController bc;
    private float fStartTouchX;
    private float fStartSlideX;
    private float fStartAngle;

    public void DragStart()
    {
        if (canDragAndRelease)
        {
            bc = GameObject.FindGameObjectWithTag("BallController").GetComponent<BallController>();
            fStartTouchX = Input.mousePosition.x;
            fStartSlideX = GamePanelController.Instance.slideObject.transform.localPosition.x;
            // The launcher's angle written on the same side of 360 as its range: with the range -30
            // to 40, an eulerAngles.z of 350 is read as -10.
            float mid = (bc.fArrowRotateRangeMin + bc.fArrowRotateRangeMax) / 2;
            fStartAngle = mid + ((bc.transform.eulerAngles.z - mid) % 360 + 540) % 360 - 180;
        }
    }

    public void Draging()
    {
        if (canDragAndRelease && bc)
        {
            Transform slide = GamePanelController.Instance.slideObject.transform;
            Vector3 pos = slide.localPosition;
            pos.x = Mathf.Clamp(fStartSlideX + Input.mousePosition.x - fStartTouchX, fMinX, fMaxX);
            slide.localPosition = pos;
            float z = Mathf.Clamp(fStartAngle - (pos.x - fStartSlideX) * fDegreesPerUnit, bc.fArrowRotateRangeMin, bc.fArrowRotateRangeMax);
            bc.transform.eulerAngles = new Vector3(0, 0, z);
            if (GameManager.Instance.isCanShowArrow)
            {
                bc.arrow.SetActive(true);
                bc.arrow.transform.localRotation = bc.transform.localRotation;
            }
        }
    }
}
