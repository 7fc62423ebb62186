/*
 * Routes touch input on a shared area to one of three drag targets. On pointer down it picks a
 * block, a precise-shot slider or the ball, records which in dragType (1, 2 or 3), and later drag
 * and end-drag events are sent only to that target. While touch is disabled, pointer down calls
 * pause instead and drag events are ignored.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class AreaController : MonoBehaviour,IPointerDownHandler,IDragHandler,IEndDragHandler{

					public GameObject obj_Ball ;
					public BallController bc;
					public MoveBlockController mbc;
					public PreciseShotController slider;
					private bool misTouchState;
					private Vector3 touchPosition;
					Vector3 beginPos = new Vector3();
					Vector3 currentPos = new Vector3();
					Vector3 diff = new Vector3 ();
					private Vector3 rotation;
					public int dragType=1;
					// Use this for initialization
					void Start () {
						
							dragType=1;  								
					}
						//給箭頭方向
					void GaveDirections ()
					{
						// The arrow points away from the touch: a touch right of this object gives
						// an up vector pointing left.
						float showR = 10f;//控制箭頭長度
						Vector3 touchOffset = (touchPosition - transform.position);
						transform.up = new Vector3 (-(touchOffset.x * showR), -(touchOffset.y * showR), 0);
						bc.arrow.transform.up = new Vector3 (-(touchOffset.x * showR), -(touchOffset.y * showR), 0);
			}

					/// <summary>
					/// The order of checks matters: the touch lock is tested first, then the
					/// raycast object's name, with the ball as the fallback for any other name.
					/// </summary>
					void IPointerDownHandler.OnPointerDown(UnityEngine.EventSystems.PointerEventData eventData)
					{
								if(GameManager.Instance.is_canTouch==false)
								{
										GamePanelController.Instance.PauseClick();
								}
					else if(eventData.pointerCurrentRaycast.gameObject.name=="BlockArea") {
								// The MoveBlockController is looked up on the touched object's
								// parents, so each touched block drives its own instance.
								mbc=eventData.pointerCurrentRaycast.gameObject.GetComponentInParent<MoveBlockController>();
								mbc.canDragAndRelease=true;
								mbc.DragStart();
								dragType=1;
					}
					else if(eventData.pointerCurrentRaycast.gameObject.name=="SlideBlock")

					{
								AnimEvents.Instance.BallObject.GetComponent<Animator>().SetBool("PrepareAnimation",true);
								 slider=eventData.pointerEnter.GetComponentInParent<PreciseShotController>();
								 slider.canDragAndRelease=true;
								 slider.DragStart();
								 dragType=3;
					}
					else
					{		obj_Ball = GameObject.FindGameObjectWithTag ("BallController");
							// If no object has the "BallController" tag, dragType keeps its
							// previous value, so later drag events go to whichever target was
							// chosen before.
							if(obj_Ball)
							{
									bc = obj_Ball.GetComponent<BallController>();
									bc.DragStart();
									dragType=2;
							}
					}
					}
					/// <summary>
					/// Calls the Draging method of the controller chosen on pointer down; it relies
					/// on that controller having been assigned then.
					/// </summary>
					public void OnDrag(PointerEventData eventData)
					{
							if(GameManager.Instance.is_canTouch==true)
							{
							if(dragType==1)
							{
								mbc.Draging();
							}
								else if(dragType==2)
							{
								bc.Draging();
							}
								else if(dragType==3)
							{

								slider.Draging();
							}
							}
					}

					/// <summary>
					/// For dragType 3 no end call is made, so the slider gets DragStart and Draging
					/// only.
					/// </summary>
					public void OnEndDrag(PointerEventData eventData)
					{
							if(GameManager.Instance.is_canTouch==true)
							{
							if(dragType==1)
							{
								mbc.DragEnd();
							}
								else if(dragType==2)
							{
								bc.DragEnd();
							}
								else if(dragType==3)
							{
							}
							}
					}
	// Update is called once per frame
	void Update () {

	}
}
