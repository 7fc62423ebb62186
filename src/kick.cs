/*
 * Logs each left-click: the selected UI object when the pointer is over UI, otherwise whatever a
 * ray from the main camera hits within 100 units.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class kick : MonoBehaviour
{
    RaycastHit ObjHit;
    Ray CustomRay;

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // UI is checked first so that a click on a button is not also raycast into the scene.
            if (EventSystem.current.IsPointerOverGameObject())
            {
                GameObject selected = EventSystem.current.currentSelectedGameObject;
                Debug.Log("当前点击在UI上" + (selected != null ? selected.name : string.Empty));
            }
            else
            {
                //from mouse to camera  
                CustomRay = Camera.main.ScreenPointToRay(Input.mousePosition);
                //Physics -line simulation - through current position, end is a distance away
                if (Physics.Raycast(CustomRay, out ObjHit, 100))
                {
                    // Draws the ray in red in the Scene view for two seconds.
                    Debug.DrawLine(CustomRay.origin, ObjHit.point, Color.red, 2);
                    if (ObjHit.collider.gameObject != null)
                    {
                        Debug.Log("Click Object:" + ObjHit.collider.gameObject);
                    }
                }
                else
                {
                    Debug.Log("Click Null");
                }
            }
        }
    }
}
