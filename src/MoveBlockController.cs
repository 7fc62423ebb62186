using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A block the player drags: AreaController routes a press on its "BlockArea" here. BlockArea
/// follows the finger, and its local position is kept in GameManager.list_moveBlock_Vec at its
/// index in LevelInfoController.list_moveBlock, so a rebuilt level puts it back there
/// (LevelInfoController.savePos); zero is the block's designed place.
/// </summary>
public class MoveBlockController : MonoBehaviour
{
    public GameObject BlockArea;    // the object that moves (listed in list_moveBlock); this object when empty
    [HideInInspector]
    public bool canDragAndRelease;
    private Vector3 offset;

    void Awake()
    {
        if (BlockArea == null) BlockArea = gameObject;
        // The level reads list_moveBlock_Vec at every index of list_moveBlock; make room first.
        LevelInfoController level = GetComponentInParent<LevelInfoController>();
        List<Vector3> places = GameManager.Instance.list_moveBlock_Vec;
        while (level && places.Count < level.list_moveBlock.Count)
        {
            places.Add(Vector3.zero);
        }
    }

    public void DragStart()
    {
        if (canDragAndRelease)
        {
            offset = BlockArea.transform.position - Camera.main.ScreenToWorldPoint(Input.mousePosition);
        }
    }

    public void Draging()
    {
        if (canDragAndRelease)
        {
            BlockArea.transform.position = Camera.main.ScreenToWorldPoint(Input.mousePosition) + offset;
            int index = LevelInfoController.instance.list_moveBlock.IndexOf(BlockArea);
            if (index >= 0)
            {
                List<Vector3> places = GameManager.Instance.list_moveBlock_Vec;
                while (places.Count <= index) places.Add(Vector3.zero);
                places[index] = BlockArea.transform.localPosition;
            }
        }
    }

    public void DragEnd()
    {
        canDragAndRelease = false;
    }
}
