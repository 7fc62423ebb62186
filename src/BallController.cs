/*
 * Aims a launcher by pointer drag, fires a ball from it, and spawns or clears random obstacle
 * blocks. DragStart, Draging and DragEnd turn the pointer's screen position into a world point in
 * touchPosition and call GaveDirections. GaveDirections sorts the drag angle into a forward zone,
 * a mirrored reverse zone or an out-of-range zone, turns the launcher, sets Animator flags, and
 * clamps the launcher to the fArrowRotateRangeMin/Max limits. DragEnd fires once through TestBall3
 * along the launcher's up vector, then clears canDragAndRelease so later drags are ignored. Start
 * must run before any drag, because it pulls the arrow, canvas and path dots from
 * GameManager.Instance and may fill BlockParent through ReCreateBlocks2.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using eageramoeba.Lasers;

/// <summary>
/// 发射器脚本
/// </summary>
[RequireComponent(typeof(LineRenderer))]
public class BallController : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Start replaces this with GameManager's main canvas, so any inspector value is overwritten.
    /// </summary>
    public Canvas thisCanvas;
    private Transform goTransform;
    private LineRenderer lineRenderer;
    private Ray2D ray;
    private RaycastHit2D hit;
    private RaycastHit2D[] hits;
    private Vector2 inDirection;
    public int nReflections = 2;    // 反射物丁的数量
    public bool bHasSecondBall;   //是否有第二个发射而时间太短不能发射状态
    private int nPoints; //初始化反射点数量；
    private int nLength;  //射线长度
    private float cameraDis;
    /// <summary>
    /// Prefab instantiated by TestBall3; it must carry a Rigidbody2D, because the launch force is
    /// applied to one.
    /// </summary>
    public GameObject shootball;
    /// <summary>
    /// Start replaces this with GameManager's pathInArrow array, and SetPathInArrow then sizes
    /// every element.
    /// </summary>
    public GameObject[] PathInArrow;
    public GameObject arrow;
    /// <summary>
    /// DragStart sets both beginPos and currentPos to the pointer's world point.
    /// </summary>
    private Vector3 beginPos;  //点击开始位置
    private Vector3 currentPos;   // 当前位置
    private Vector3 diff;         // 之前两者相差位置
    private Vector3 rotation;
    // 障碍物相关
    public GameObject Block_reflect;
    /// <summary>
    /// ReCreateBlocks2 picks Block_reflect or Block_sawtooth with equal odds and reads
    /// SawToothSharpController from either, so both prefabs need that component.
    /// </summary>
    public GameObject Block_sawtooth;
    public GameObject laserSys;
    /// <summary>
    /// ReCreateBlocks reads indices 0 to 3, so this array needs at least four anchors.
    /// </summary>
    public GameObject[] zhangaiPoints;
    /// <summary>
    /// ReCreateBlocks2 reads indices 0 to 5, so this array needs at least six anchors.
    /// </summary>
    public GameObject[] zhangaiPoints2;
    /// <summary>
    /// Every spawned block is parented here, and DeleteBlocks destroys every child of this object.
    /// </summary>
    public GameObject BlockParent;
    /// <summary>
    /// Read only in Start, so changing it later does not spawn blocks.
    /// </summary>
    public bool bIsGenerateBlocks = false;
    /// <summary>
    /// Start forces this to false, so the laser toggles in GaveDirections and DragEnd act only if
    /// something sets it true after Start.
    /// </summary>
    public bool bIsDisplayLaser = false;

    /// <summary>
    /// Compared in degrees against the launcher's z Euler angle, which Unity reports in 0 to 360.
    /// With bHasMinus the minimum is expected to be negative and is wrapped by adding 360, so -60
    /// becomes 300.
    /// </summary>
    public float fArrowRotateRangeMin;
    [SerializeField]
    public bool bHasMinus;
    public float fArrowRotateRangeMax;
    /// <summary>
    /// Exclusive upper bound for Unity's integer Random.Range, so a group gets at most iMaxRang - 1
    /// blocks.
    /// </summary>
    public int iMaxRang;


    // 发射器乘72的值++
    public void SetPathInArrow(float value)
    {
        // Runs only at normal time scale; while paused or slowed, the dots keep their last size
        // and position.
        if (Time.timeScale == 1)
        {
            // Example: 150 becomes 0.3 and 400 becomes 0.8, which is clamped to 0.6. A negative
            // value becomes 0, so the scale stays between 0.5 and 1.1.
            value /= 500;
            value = Mathf.Clamp(value, 0, 0.6f);
            // The loop starts at index 1, so the first dot keeps its x. Every later dot moves to x
            // = 0 of its parent and keeps its y and z.
            for (int i = 1; i < PathInArrow.Length; i++)
            {
                PathInArrow[i].transform.localPosition = new Vector3(0, PathInArrow[i].transform.localPosition.y, PathInArrow[i].transform.localPosition.z);
            }
            for (int i = 0; i < PathInArrow.Length; i++)
            {
                // The scale is 0.5 + value, whatever it was before: value 0.3 gives 0.8 on every
                // call.
                PathInArrow[i].transform.localScale = Vector3.one * 0.5f + Vector3.one * value;
            }
        }
    }

    private void Awake()
    {
        // Cached for TestBall3, which launches the ball along this transform's up vector.
        goTransform = GetComponent<Transform>();
        // RequireComponent makes Unity add a LineRenderer alongside this script, so this lookup
        // finds one.
        lineRenderer = GetComponent<LineRenderer>();
        // Stored as a ray length but not read anywhere else.
        nLength = 400;
        // The launcher's own z distance is stored but not read anywhere else.
        cameraDis = transform.position.z;
    }


    #region 判定上下限
    public GameObject obj_Sight;
    public GameObject obj_SightArea;
    public GameObject obj_SightBall;
    #endregion

    // Use this for initialization
    void Start()
    {
        // GameManager.Instance must already exist here. Its canvas, arrow and path dots replace
        // the inspector references.
        thisCanvas = GameManager.Instance.mainCanvas;
        arrow = GameManager.Instance.arrow;
        // The arrow is placed on the launcher and aligned with it. Clearing isCanShowArrow keeps
        // GaveDirections from showing the arrow until that flag is set again.
        arrow.transform.position = transform.position;
        arrow.transform.localRotation = transform.localRotation; ;
        GameManager.Instance.isCanShowArrow = false;
        PathInArrow = GameManager.Instance.pathInArrow;
        // This is the z component of the rotation quaternion, not an angle in degrees.
        fLastRotateZ = transform.localRotation.z;
        if (bIsGenerateBlocks)
        {
            // Blocks are created once at start. Calling DeleteBlocks and then ReCreateBlocks2
            // builds a fresh layout.
            ReCreateBlocks2();
        }
        cancelOffset = 20;  //取消量
        // Opens the drag gate; DragEnd closes it after one shot.
        canDragAndRelease = true;

        bIsDisplayLaser = false;
        if (!bIsDisplayLaser)
        {
            // The flag was just forced false, so this branch always runs and the laser starts off.
            // laserSys must carry a laser component.
            laserSys.GetComponent<laser>().onM = false;
        }
    }

    // 生成障碍物+
    private void ReCreateBlocks()
    {
        // Four groups each get 1 to iMaxRang - 1 blocks; with iMaxRang = 5, each group gets 1 to 4
        // blocks, 4 to 16 in all.
        int blockCount = UnityEngine.Random.Range(1, iMaxRang);
        for (int i = 0; i < blockCount; i++)
        {
            GameObject obj = Instantiate(Block_reflect);
            // Setting transform.parent keeps the world position, but the localPosition set below
            // then places the block relative to BlockParent.
            obj.transform.parent = BlockParent.transform;
            // Width scale is 1 to 8 and height scale is 1 to 4.
            obj.transform.localScale = new Vector3(UnityEngine.Random.Range(1f, 8f), UnityEngine.Random.Range(1f, 4f), 1);
            // First group: a column at anchor 2's x, with a random y from 1 to 700.
            obj.transform.localPosition = new Vector3(zhangaiPoints[2].transform.localPosition.x, UnityEngine.Random.Range(1f, 700f), 0);
        }
        blockCount = UnityEngine.Random.Range(1, iMaxRang);
        for (int i = 0; i < blockCount; i++)
        {
            GameObject obj = Instantiate(Block_reflect);
            obj.transform.parent = BlockParent.transform;
            // This group allows height scales up to 6.
            obj.transform.localScale = new Vector3(UnityEngine.Random.Range(1f, 8f), UnityEngine.Random.Range(1f, 6f), 1);
            // Second group: a column at anchor 1's x.
            obj.transform.localPosition = new Vector3(zhangaiPoints[1].transform.localPosition.x, UnityEngine.Random.Range(1f, 700f), 0);
        }
        blockCount = UnityEngine.Random.Range(1, iMaxRang);
        for (int i = 0; i < blockCount; i++)
        {
            GameObject obj = Instantiate(Block_reflect);
            obj.transform.parent = BlockParent.transform;
            obj.transform.localScale = new Vector3(UnityEngine.Random.Range(1f, 8f), UnityEngine.Random.Range(1f, 4f), 1);
            // Third group: a row at anchor 0's y, with a random x from 1 to 700.
            obj.transform.localPosition = new Vector3(UnityEngine.Random.Range(1f, 700f), zhangaiPoints[0].transform.localPosition.y, 0);
        }
        blockCount = UnityEngine.Random.Range(1, iMaxRang);
        for (int i = 0; i < blockCount; i++)
        {
            GameObject obj = Instantiate(Block_reflect);
            obj.transform.parent = BlockParent.transform;
            obj.transform.localScale = new Vector3(UnityEngine.Random.Range(1f, 8f), UnityEngine.Random.Range(1f, 4f), 1);
            // Fourth group: a row at anchor 3's y, with x anywhere from -700 to 700.
            obj.transform.localPosition = new Vector3(UnityEngine.Random.Range(-700f, 700f), zhangaiPoints[3].transform.localPosition.y, 0);
        }
    }

    // 生成障碍物(这个函数用来生成障碍物，修改此函数以达到修改游戏难度的目的) --」
    public void ReCreateBlocks2()
    {
        // The lower bound is 0 here, so any of the six groups can be empty, unlike in
        // ReCreateBlocks.
        int iNum = UnityEngine.Random.Range(0, iMaxRang);
        // Exclusive bound for the size steps: Random.Range(0, 10) yields 0 to 9.
        int c = 10;
        for (int i = 0; i < iNum; i++)   //aBoss上方的障碍物
        {
            // A coin flip chooses a reflecting block or a sawtooth block.
            GameObject obj = UnityEngine.Random.Range(0, 2) == 0 ? Instantiate(Block_reflect) : Instantiate(Block_sawtooth);
            obj.transform.parent = BlockParent.transform;

            // x is anywhere within 450 units either side of the anchor, and y sits on the anchor's
            // line. This group reads a RectTransform, so the prefab root must have one or this
            // lookup returns null.
            obj.GetComponent<RectTransform>().localPosition = new Vector3(UnityEngine.Random.Range(zhangaiPoints2[0].transform.localPosition.x - 450, zhangaiPoints2[0].transform.localPosition.x + 450), zhangaiPoints2[0].transform.localPosition.y, 0);
            obj.transform.localScale = new Vector3(1, 1, 1);
            // If the chosen prefab lacks this component, GetComponent returns null and the next
            // line throws.
            SawToothSharpController sawTooth = obj.GetComponent<SawToothSharpController>();
            // Size is 44 + 20k with k from 0 to 9, so it ranges from 44 to 224; k = 3 gives 104.
            // Width and height are rolled separately.
            sawTooth.m_normalWidth = 44 + 20 * UnityEngine.Random.Range(0, c);
            sawTooth.m_normalHeight = 44 + 20 * UnityEngine.Random.Range(0, c);
        }
        iNum = UnityEngine.Random.Range(0, iMaxRang);
        for (int i = 0; i < iNum; i++)   //ballgravity 右方的障碍物
        {
            // The remaining groups repeat the first, using anchors 1 to 5 and plain
            // transform.localPosition.
            GameObject obj = UnityEngine.Random.Range(0, 2) == 0 ? Instantiate(Block_reflect) : Instantiate(Block_sawtooth);
            obj.transform.parent = BlockParent.transform;
            obj.transform.localPosition = new Vector3(UnityEngine.Random.Range(zhangaiPoints2[1].transform.localPosition.x - 450, zhangaiPoints2[1].transform.localPosition.x + 450), zhangaiPoints2[1].transform.localPosition.y, 0);
            obj.transform.localScale = new Vector3(1, 1, 1);
            SawToothSharpController sawTooth = obj.GetComponent<SawToothSharpController>();
            sawTooth.m_normalWidth = 44 + 20 * UnityEngine.Random.Range(0, c);
            sawTooth.m_normalHeight = 44 + 20 * UnityEngine.Random.Range(0, c);
        }
        iNum = UnityEngine.Random.Range(0, iMaxRang);
        for (int i = 0; i < iNum; i++)   //虫子的障碍物
        {
            GameObject obj = UnityEngine.Random.Range(0, 2) == 0 ? Instantiate(Block_reflect) : Instantiate(Block_sawtooth);
            obj.transform.parent = BlockParent.transform;
            obj.transform.localPosition = new Vector3(UnityEngine.Random.Range(zhangaiPoints2[2].transform.localPosition.x - 450, zhangaiPoints2[2].transform.localPosition.x + 450), zhangaiPoints2[2].transform.localPosition.y, 0);
            obj.transform.localScale = new Vector3(1, 1, 1);
            SawToothSharpController sawTooth = obj.GetComponent<SawToothSharpController>();
            sawTooth.m_normalWidth = 44 + 20 * UnityEngine.Random.Range(0, c);
            sawTooth.m_normalHeight = 44 + 20 * UnityEngine.Random.Range(0, c);
        }
        iNum = UnityEngine.Random.Range(0, iMaxRang);
        for (int i = 0; i < iNum; i++)   //火焰的障碍物
        {
            GameObject obj = UnityEngine.Random.Range(0, 2) == 0 ? Instantiate(Block_reflect) : Instantiate(Block_sawtooth);
            obj.transform.parent = BlockParent.transform;
            obj.transform.localPosition = new Vector3(UnityEngine.Random.Range(zhangaiPoints2[3].transform.localPosition.x - 450, zhangaiPoints2[3].transform.localPosition.x + 450), zhangaiPoints2[3].transform.localPosition.y, 0);
            obj.transform.localScale = new Vector3(1, 1, 1);
            SawToothSharpController sawTooth = obj.GetComponent<SawToothSharpController>();
            sawTooth.m_normalWidth = 44 + 20 * UnityEngine.Random.Range(0, c);
            sawTooth.m_normalHeight = 44 + 20 * UnityEngine.Random.Range(0, c);
        }
        iNum = UnityEngine.Random.Range(0, iMaxRang);
        for (int i = 0; i < iNum; i++)   //回收站上方的障碍物
        {
            GameObject obj = UnityEngine.Random.Range(0, 2) == 0 ? Instantiate(Block_reflect) : Instantiate(Block_sawtooth);
            obj.transform.parent = BlockParent.transform;
            obj.transform.localPosition = new Vector3(UnityEngine.Random.Range(zhangaiPoints2[4].transform.localPosition.x - 450, zhangaiPoints2[4].transform.localPosition.x + 450), zhangaiPoints2[4].transform.localPosition.y, 0);
            obj.transform.localScale = new Vector3(1, 1, 1);
            SawToothSharpController sawTooth = obj.GetComponent<SawToothSharpController>();
            sawTooth.m_normalWidth = 44 + 20 * UnityEngine.Random.Range(0, c);
            sawTooth.m_normalHeight = 44 + 20 * UnityEngine.Random.Range(0, c);
        }
        iNum = UnityEngine.Random.Range(0, iMaxRang);
        for (int i = 0; i < iNum; i++)   //回收站侧面的障碍物
        {
            GameObject obj = UnityEngine.Random.Range(0, 2) == 0 ? Instantiate(Block_reflect) : Instantiate(Block_sawtooth);
            obj.transform.parent = BlockParent.transform;
            obj.transform.localPosition = new Vector3(UnityEngine.Random.Range(zhangaiPoints2[5].transform.localPosition.x - 450, zhangaiPoints2[5].transform.localPosition.x + 450), zhangaiPoints2[5].transform.localPosition.y, 0);
            obj.transform.localScale = new Vector3(1, 1, 1);
            SawToothSharpController sawTooth = obj.GetComponent<SawToothSharpController>();
            sawTooth.m_normalWidth = 44 + 20 * UnityEngine.Random.Range(0, c);
            sawTooth.m_normalHeight = 44 + 20 * UnityEngine.Random.Range(0, c);
        }
    }


    // 删除障碍物+
    public void DeleteBlocks()
    {
        // Destroy is deferred to the end of the frame, so the children stay in the enumeration and
        // the loop visits each one.
        foreach (Transform trans in BlockParent.transform)
        {
            // Logs the name of every child before destroying it.
            Debug.Log("所有该脚本的物体下的子物体名称:" + trans.name);
            Destroy(trans.gameObject);

        }
    }

    #region 多方向
    [HideInInspector]
    [SerializeField]
    public bool canDragAndRelease;       //触控是否可拉射
    /// <summary>
    /// Set true in DragStart and false in DragEnd.
    /// </summary>
    private bool misTouchState;           //触控状态
    /// <summary>
    /// World point of the pointer, refreshed on each drag call; its offset from the launcher gives
    /// the aim.
    /// </summary>
    private Vector3 touchPosition;        //触控发射点
    private float cancelOffset;           //取消量

    /// <summary>
    /// 发射方向
    /// </summary>
    private void GaveDirections()
    {
        // Offset from the launcher to the pointer. Negated, it points away from the pointer
        // (forward zone); unnegated, it points toward it (reverse zone).
        Vector3 diffBallFromArrow = touchPosition - transform.position;
        //判断角度
        Vector3 donghua = saveObject.transform.eulerAngles;
        // saveObject always follows the away-from-pointer direction, whatever the zone, while the
        // launcher turns only inside a zone.
        saveObject.transform.up = new Vector3(-diffBallFromArrow.x, -diffBallFromArrow.y, 0);
        // Launcher angle before the turn. After the turn, a drop in z sets AimAtRight and anything
        // else sets AimAtLeft. A turn across 0/360 shows up as a large jump.
        SaveLastAngle = transform.eulerAngles.z;
        if (bHasMinus)
        {
            // With min -60 and max 60, the forward zone is z from 0 to 60 or from 300 to 360. The
            // launcher points away from the pointer and slideType becomes 1.
            if ((donghua.z >= 0 && donghua.z <= fArrowRotateRangeMax) || (donghua.z >= 360 + fArrowRotateRangeMin && donghua.z < 360))      //左边
            {
                transform.up = new Vector3(-diffBallFromArrow.x, -diffBallFromArrow.y, 0);
                slideType = 1;
                canShoot = true;
                if (SaveLastAngle > transform.eulerAngles.z)
                {
                    AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AimAtRightAnimation", true);
                }
                else
                {
                    AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AimAtLeftAnimation", true);
                }
            }
            else if (donghua.z >= 0 && donghua.z <= 180 + fArrowRotateRangeMax && donghua.z >= fArrowRotateRangeMin + 180 && donghua.z < 360)        //反方向也行
            {
                slideType = 2;
                saveObject.transform.up = new Vector3(-diffBallFromArrow.x, -diffBallFromArrow.y, 0);
                transform.up = new Vector3(diffBallFromArrow.x, diffBallFromArrow.y, 0);
                canShoot = true;
                if (SaveLastAngle > transform.eulerAngles.z)
                {
                    AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AimAtRightAnimation", true);
                }
                else
                {
                    AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AimAtLeftAnimation", true);
                }
            }
            else        //方向不对
            {
                // Outside both zones the launcher is not turned and keeps its last angle; only an
                // Await flag is set.
                canShoot = false;
                // With min -60 and max 60, z from 60 to 120 picks AwaitLeft after a forward aim
                // and AwaitRight after a reverse aim; 240 to 300 swaps them. While slideType is
                // still 0, neither flag is set.
                if (donghua.z >= 0 && donghua.z > fArrowRotateRangeMax && donghua.z < fArrowRotateRangeMin + 180 && donghua.z < 360)
                {
                    if (slideType == 1)
                    {
                        AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AwaitLeftAnimation", true);
                    }
                    else if (slideType == 2)
                    {
                        AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AwaitRightAnimation", true);
                    }
                }
                else
                {
                    if (slideType == 1)
                    {
                        AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AwaitRightAnimation", true);
                    }
                    else if (slideType == 2)
                    {
                        AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AwaitLeftAnimation", true);
                    }
                }
            }
        }
        else
        {
            // reverseRangeMax and reverseRangeMin mirror the limits by 180 degrees. For example,
            // max 60 gives 240 and min 300 gives 120. They bound the reverse-drag zone.
            float reverseRangeMax = 0;
            // Both limits are turned 180 degrees and kept within 0 to 360.
            if (fArrowRotateRangeMax > 180)
            {
                reverseRangeMax = fArrowRotateRangeMax - 180;
            }
            else
            {
                reverseRangeMax = fArrowRotateRangeMax + 180;
            }
            float reverseRangeMin = 0;
            if (fArrowRotateRangeMin > 180)
            {
                reverseRangeMin = fArrowRotateRangeMin - 180;
            }
            else
            {
                reverseRangeMin = fArrowRotateRangeMin + 180;
            }
            // Both limits at or below 180, for example min 30 and max 150, give a reverse interval
            // of 210 to 330, which is tested first. The second clause needs z at or below min and
            // at or above max at once, so it can hold only when min exceeds max.
            if (fArrowRotateRangeMax <= 180 && fArrowRotateRangeMin <= 180)
            {
                if ((donghua.z <= reverseRangeMax && donghua.z >= reverseRangeMin) || (((donghua.z <= 360 && donghua.z >= reverseRangeMin) || (donghua.z >= 0 && donghua.z <= reverseRangeMax)) && (donghua.z <= fArrowRotateRangeMin && donghua.z >= fArrowRotateRangeMax)))//反方向也行
                {
                    transform.up = new Vector3(diffBallFromArrow.x, diffBallFromArrow.y, 0);
                    slideType = 2;
                    canShoot = true;
                    if (SaveLastAngle > transform.eulerAngles.z)
                    {
                        AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AimAtRightAnimation", true);
                    }
                    else
                    {
                        AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AimAtLeftAnimation", true);
                    }
                }
                else if (donghua.z >= fArrowRotateRangeMin && donghua.z <= fArrowRotateRangeMax) //左边
                {
                    transform.up = new Vector3(-diffBallFromArrow.x, -diffBallFromArrow.y, 0);
                    slideType = 1;
                    canShoot = true;
                    if (SaveLastAngle > transform.eulerAngles.z)
                    {
                        AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AimAtRightAnimation", true);
                    }
                    else
                    {
                        AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AimAtLeftAnimation", true);
                    }
                }
                else if (donghua.z < fArrowRotateRangeMin || donghua.z > fArrowRotateRangeMax)//方向不对
                {
                    canShoot = false;
                    // The 0.5 margin applies on the maximum side only.
                    if ((donghua.z > fArrowRotateRangeMax + 0.5 && donghua.z < 360) || (donghua.z < fArrowRotateRangeMin - 180 && donghua.z > 0))
                    {
                        if (slideType == 1)
                        {
                            AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AwaitLeftAnimation", true);
                        }
                        else if (slideType == 2)
                        {
                            AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AwaitRightAnimation", true);
                        }
                    }
                    else
                    {
                        if (slideType == 1)
                        {
                            AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AwaitRightAnimation", true);
                        }
                        else if (slideType == 2)
                        {
                            AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AwaitLeftAnimation", true);
                        }
                    }
                }
            }
            else if (fArrowRotateRangeMax > 180 && fArrowRotateRangeMin <= 180)
            {
                if ((donghua.z <= reverseRangeMax && donghua.z >= reverseRangeMin) || (donghua.z <= 360 && donghua.z >= reverseRangeMin) || (donghua.z >= 0 && donghua.z <= reverseRangeMax))//反方向也行
                {
                    transform.up = new Vector3(diffBallFromArrow.x, diffBallFromArrow.y, 0);
                    slideType = 2;
                    canShoot = true;
                    if (SaveLastAngle > transform.eulerAngles.z)
                    {
                        AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AimAtRightAnimation", true);
                    }
                    else
                    {
                        AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AimAtLeftAnimation", true);
                    }
                }
                else if (donghua.z >= fArrowRotateRangeMin && donghua.z <= fArrowRotateRangeMax) //左边
                {
                    transform.up = new Vector3(-diffBallFromArrow.x, -diffBallFromArrow.y, 0);
                    slideType = 1;
                    canShoot = true;
                    if (SaveLastAngle > transform.eulerAngles.z)
                    {
                        AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AimAtRightAnimation", true);
                    }
                    else
                    {
                        AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AimAtLeftAnimation", true);
                    }
                }
                else if (donghua.z < fArrowRotateRangeMin || donghua.z > fArrowRotateRangeMax)//方向不对
                {
                    canShoot = false;
                    if ((donghua.z > fArrowRotateRangeMax + 0.5 && donghua.z < 360) || (donghua.z < fArrowRotateRangeMin - 180 && donghua.z > 0))
                    {
                        if (slideType == 1)
                        {
                            AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AwaitLeftAnimation", true);
                        }
                        else if (slideType == 2)
                        {
                            AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AwaitRightAnimation", true);
                        }
                    }
                    else
                    {
                        if (slideType == 1)
                        {
                            AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AwaitRightAnimation", true);
                        }
                        else if (slideType == 2)
                        {
                            AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AwaitLeftAnimation", true);
                        }
                    }
                }
            }
            else if (fArrowRotateRangeMax > 180 && fArrowRotateRangeMin > 180)
            {
                if ((donghua.z <= reverseRangeMax && donghua.z >= reverseRangeMin))//反方向也行
                {
                    transform.up = new Vector3(diffBallFromArrow.x, diffBallFromArrow.y, 0);
                    slideType = 2;
                    canShoot = true;
                    if (SaveLastAngle > transform.eulerAngles.z)
                    {
                        AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AimAtRightAnimation", true);
                    }
                    else
                    {
                        AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AimAtLeftAnimation", true);
                    }
                }
                else if (donghua.z >= fArrowRotateRangeMin && donghua.z <= fArrowRotateRangeMax) //左边
                {
                    transform.up = new Vector3(-diffBallFromArrow.x, -diffBallFromArrow.y, 0);
                    slideType = 1;
                    canShoot = true;
                    if (SaveLastAngle > transform.eulerAngles.z)
                    {
                        AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AimAtRightAnimation", true);
                    }
                    else
                    {
                        AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AimAtLeftAnimation", true);
                    }
                }
                else if (donghua.z < fArrowRotateRangeMin || donghua.z > fArrowRotateRangeMax)//方向不对
                {
                    canShoot = false;
                    if ((donghua.z > fArrowRotateRangeMax + 0.5 && donghua.z < 360) || (donghua.z < fArrowRotateRangeMin - 180 && donghua.z > 0))
                    {
                        if (slideType == 1)
                        {
                            AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AwaitLeftAnimation", true);
                        }
                        else if (slideType == 2)
                        {
                            AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AwaitRightAnimation", true);
                        }
                    }
                    else
                    {
                        if (slideType == 1)
                        {
                            AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AwaitRightAnimation", true);
                        }
                        else if (slideType == 2)
                        {
                            AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("AwaitLeftAnimation", true);
                        }
                    }
                }
            }
        }

        // The launcher angle after any turn. The clamp below runs on every call, even when the
        // zone has not changed.
        launcherAngles = transform.eulerAngles;
        if (bHasMinus)
        {
            // Example: min -60 wraps to 300.
            wrappedRangeMin = (360 + fArrowRotateRangeMin);
            // Inside the limits, the arrow is shown and copies the launcher's rotation, but only
            // once GameManager allows it; the laser turns on only if it is displayed.
            if ((launcherAngles.z >= 0 && launcherAngles.z <= fArrowRotateRangeMax) || (launcherAngles.z >= wrappedRangeMin && launcherAngles.z < 360))
            {
                if (GameManager.Instance.isCanShowArrow)
                {
                    if (bIsDisplayLaser)
                    {
                        laserSys.GetComponent<laser>().onM = true;
                    }
                    arrow.SetActive(true);
                    arrow.transform.localRotation = transform.localRotation;
                }
            }
            else
            {
                // With max 60, z = 75 snaps to 60.5. With min -60, z = 250 snaps to 299.5. Angles
                // between 60 and 60.5 are left alone.
                if (launcherAngles.z < 180 && launcherAngles.z > fArrowRotateRangeMax + 0.5)
                {
                    // Stops half a degree past the limit, so the launcher sits just outside the
                    // range and the arrow keeps its last in-range rotation.
                    transform.eulerAngles = new Vector3(0, 0, fArrowRotateRangeMax + 0.5f);
                }
                else if (launcherAngles.z > 180 && launcherAngles.z < wrappedRangeMin - 0.5 && launcherAngles.z < 360)
                {
                    transform.eulerAngles = new Vector3(0, 0, (wrappedRangeMin - 0.5f));
                }
                // The laser is turned off whenever the launcher is out of range.
                if (bIsDisplayLaser)
                {
                    laserSys.GetComponent<laser>().onM = false;
                }
            }
        }
        else
        {
            // Without wrapping, the launcher is out of range whenever z lies outside min to max.
            if (launcherAngles.z < fArrowRotateRangeMin || launcherAngles.z > fArrowRotateRangeMax)
            {
                if (fArrowRotateRangeMax <= 180 && fArrowRotateRangeMin <= 180)
                {
                    // 300 splits the out-of-range angles. With min 30 and max 150, z = 200 snaps
                    // to 150.5, while z = 320 and z = 10 both snap to 29.5.
                    if (launcherAngles.z > fArrowRotateRangeMax + 0.5 && launcherAngles.z < 300)
                    {
                        transform.eulerAngles = new Vector3(0, 0, fArrowRotateRangeMax + 0.5f);
                    }
                    else if (launcherAngles.z < fArrowRotateRangeMin - 0.5 || launcherAngles.z > 300)
                    {
                        transform.eulerAngles = new Vector3(0, 0, fArrowRotateRangeMin - 0.5f);
                    }
                }
                else if (fArrowRotateRangeMax > 180 && fArrowRotateRangeMin <= 180)
                {

                    // With min 90 and max 270, z = 280 snaps to 270.5 and z = 45 snaps to 89.5.
                    if (launcherAngles.z > fArrowRotateRangeMax + 0.5)
                    {
                        transform.eulerAngles = new Vector3(0, 0, fArrowRotateRangeMax + 0.5f);
                    }
                    else if (launcherAngles.z < fArrowRotateRangeMin - 0.5)
                    {
                        transform.eulerAngles = new Vector3(0, 0, fArrowRotateRangeMin - 0.5f);
                    }
                }
                else if (fArrowRotateRangeMax > 180 && fArrowRotateRangeMin > 180)
                {
                    // Here 90 is the split. With min 200 and max 340, z = 350 and z = 30 both snap
                    // to 340.5, while z = 150 snaps to 199.5.
                    if (launcherAngles.z > fArrowRotateRangeMax + 0.5 || launcherAngles.z < 90)
                    {
                        transform.eulerAngles = new Vector3(0, 0, fArrowRotateRangeMax + 0.5f);
                    }
                    else if (launcherAngles.z < fArrowRotateRangeMin - 0.5)
                    {
                        transform.eulerAngles = new Vector3(0, 0, fArrowRotateRangeMin - 0.5f);
                    }
                }
                if (bIsDisplayLaser)
                {
                    laserSys.GetComponent<laser>().onM = false;
                }
            }
            else
            {
                // In range: the arrow copies the launcher's rotation, so DragEnd later saves the
                // last in-range aim.
                if (GameManager.Instance.isCanShowArrow)
                {
                    if (bIsDisplayLaser)
                    {
                        laserSys.GetComponent<laser>().onM = true;
                    }
                    arrow.SetActive(true);
                    arrow.transform.localRotation = transform.localRotation;
                }
            }
        }



    }

    /// <summary>
    /// Maps an angle in 0 to 360 to a signed angle by subtracting 360 above 180. For example, 270
    /// gives -90, 90 gives 90 and 180 gives 180.
    /// </summary>
    public float CheckAngle(float value)
    {
        float a = value - 180;
        if (a > 0)
        {
            return a - 180;
        }
        else
        {
            return a + 180;
        }
    }
    /// <summary>
    /// Set once in Start from the quaternion's z component.
    /// </summary>
    private float fLastRotateZ;
    /// <summary>
    /// 360 plus the minimum, recomputed on every GaveDirections call that uses bHasMinus.
    /// </summary>
    private float wrappedRangeMin;
    /// <summary>
    /// Turned away from the pointer on each aim update; its previous z angle decides the zone.
    /// </summary>
    public GameObject saveObject;
    private float SaveLastAngle;
    /// <summary>
    /// 1 after a forward aim and 2 after a reverse aim. It starts at 0, so no Await flag is set
    /// until the first in-zone aim.
    /// </summary>
    private int slideType;
    /// <summary>
    /// True only while the last aim update fell in a zone; DragEnd clears it.
    /// </summary>
    public bool canShoot;

    /// <summary>
    /// These three handlers have empty bodies, so event-system drags change nothing here; aiming
    /// runs in DragStart, Draging and DragEnd.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
    }

    public void OnDrag(PointerEventData eventData)
    {
    }

    public void OnEndDrag(PointerEventData eventData)
    {
    }

    #endregion

    #region 手势控制
    private Vector3 launcherAngles;

    // 开始拖拽+
    public void DragStart()
    {
        if (canDragAndRelease)
        {
            // Sets PrepareAnimation on the Animator of AnimEvents' ball object.
            AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("PrepareAnimation", true);
            misTouchState = true;
            // Uses the mouse position, which Unity also sets from the primary touch when touch
            // simulation is on.
            touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            arrow.transform.position = transform.position;
            beginPos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            currentPos = beginPos;

            // saveObject is pre-turned here, so the first GaveDirections call reads this touch's
            // angle rather than the last drag's final angle.
            Vector3 diffBallFromArrow = touchPosition - transform.position;
            saveObject.transform.up = new Vector3(-diffBallFromArrow.x, -diffBallFromArrow.y, 0);
            GaveDirections();
        }

    }
    /// <summary>
    /// 正在拖拽中+
    /// </summary>
    public void Draging()
    {
        if (canDragAndRelease)
        {
            // Each drag step refreshes the pointer point and re-runs the zone, turn and clamp
            // logic.
            touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
            GaveDirections();
        }
    }

    /// <summary>
    /// 结束拖拽+
    /// </summary>
    public void DragEnd()
    {
        // Releasing does nothing unless the arrow may be shown and the drag gate is open, so the
        // state stays untouched otherwise.
        if (GameManager.Instance.isCanShowArrow)
        {
            if (canDragAndRelease)
            {
                // canShoot is cleared, yet TestBall3 still fires along the launcher's current up
                // vector, whatever zone the last update hit.
                canShoot = false;
                misTouchState = false;
                touchPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
                if (bIsDisplayLaser)
                {
                    laserSys.GetComponent<laser>().onM = false;
                }
                TestBall3();
                arrow.SetActive(false);
                // Plays the withdraw animation on the level's sight object.
                LevelInfoController.instance.sightObject.GetComponent<Animator>().SetBool("WithdrawAnimation", true);
                // Closes the gate, so DragStart and Draging ignore input until something sets it
                // true again.
                canDragAndRelease = false;
                GameManager.Instance.dottedLine.SetActive(false);
                // Saves the arrow's rotation, which holds the last in-range launcher rotation
                // copied in GaveDirections.
                GameManager.Instance.arrowRotation = arrow.transform.localRotation;
            }
        }
    }
    #endregion

    // ball1测试t+
    public void TestBall2()
    {
        // Only writes a log line.
        Debug.Log("dbg  TestBall2");
    }

    // ball1测试+
    public void TestBall3()
    {
        Debug.Log("dbg  TestBall3");
        // Plays the fire sound, then disables the hint button and the hint flag.
        TSSoundController.Instance.PlaySound(TSSoundController.SOUND_TYPE.FIRE_BALL);
        GamePanelController.Instance.btn_UseHint.interactable = false;
        GameManager.Instance.isUseHint = false;
        // Spawned under the launcher's parent at the launcher's local position, so the ball starts
        // on the launcher.
        GameObject firedBall = Instantiate(shootball, transform.parent);
        firedBall.transform.localPosition = transform.localPosition;
        // A single AddForce call in the default Force mode acts for one physics step, so the
        // launch speed depends on 5000, the ball's mass and the fixed timestep.
        firedBall.GetComponent<Rigidbody2D>().AddForce(goTransform.up * 5000);
        // FindGameObjectWithTag returns null when no object has the tag, and the next line would
        // then throw. The tagged object also needs a LookRotate component.
        GameObject endPoint = GameObject.FindGameObjectWithTag("EndPoint");
        endPoint.GetComponent<LookRotate>().other = firedBall.transform;

        // Blocks further touch through GameManager and collapses both sight-area markers to zero
        // scale.
        GameManager.Instance.is_canTouch = false;
        LevelInfoController.instance.obj_SightareaMin.transform.localScale = Vector3.zero;
        LevelInfoController.instance.obj_SightareaMax.transform.localScale = Vector3.zero;
    }
}
