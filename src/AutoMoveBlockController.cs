/*
 * Starts a linear iTween animation on BlockArea when the scene starts, chosen by moveType: 1 moves
 * along x, 2 along y, and any other value rotates about z. Pause and resume act on every tween of
 * BlockArea.
 */
using System.Collections;
using UnityEngine;

public class AutoMoveBlockController: MonoBehaviour
{
	public GameObject BlockArea;
	[Header("速度")]
	public float speed;
	[Header("循环延迟时间")]
	public float DelayTime;
	[Header("是否循环")]
	public bool isPingPong;
	public bool isLoop;
	[Header("移动距离")]
	public float moveDistance;
	[Header("移动类型1,左右 2,上下 3,旋转")]
	public int moveType=1;
	// Use this for initialization
	void Start ()
	{
		if(moveType==1)
		{
			moveAction(moveDistance,BlockArea.transform.localPosition.y);
		}
		else if(moveType==2)
		{
			moveAction(BlockArea.transform.localPosition.x,moveDistance);
		}
		else
		{
			rotateAction();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void moveLeftAndRightBlock()
	{
	}

	public void moveUpAndDownBlock()
	{
	}

	/// <summary>
	/// The target is an absolute local position, not an offset: with moveType 1, moveDistance 200
	/// and local position (50, 30), the block tweens to (200, 30). Speed is used as the tween's
	/// duration in seconds.
	/// </summary>
	public void moveAction(float posX,float posY)
	{
		Hashtable tweenHash = new Hashtable();
		tweenHash.Add("time",speed);
		tweenHash.Add("easeType",iTween.EaseType.linear);
		tweenHash.Add("islocal",true);
		// Only isLoop is checked here; movement loops back and forth with DelayTime between
		// passes.
		if(isLoop)
		{
			tweenHash.Add("loopType","pingPong");
			tweenHash.Add("delay",DelayTime);
		}
		tweenHash.Add("position",new Vector3(posX,posY));
		iTween.MoveTo(BlockArea,tweenHash);
	}

	public void rotateAction()
	{
		Hashtable tweenHash = new Hashtable();
		tweenHash.Add("time",speed);
		tweenHash.Add("easeType",iTween.EaseType.linear);
		tweenHash.Add("islocal",true);
		tweenHash.Add("rotation",new Vector3(0,0,moveDistance));

		// isPingPong takes precedence: with both flags set the rotation swings back and forth
		// instead of restarting.
		if(isPingPong)
		{
			tweenHash.Add("loopType","pingPong");
			tweenHash.Add("delay",DelayTime);
		}
		else if(isLoop)
		{
			tweenHash.Add("loopType","loop");
			tweenHash.Add("delay",DelayTime);
		}
		iTween.RotateTo(BlockArea,tweenHash);


	}
	public void PauseMove()
	{
		iTween.Pause(BlockArea);
	}
	public void ResumeMove()
	{
		iTween.Resume(BlockArea);
	}

}
