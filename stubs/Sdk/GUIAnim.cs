// Stand-in for GUI Animator (outside SDK, a UI animation library): GUIAnim and GUIAnimSystem, a small working
// replacement. MoveIn shows the element at once and its move ends m_MoveTime seconds later; MoveOut hides the
// element when its move ends. Each GUIAnim has one UnityEvent for "move-in ended" and one for "move-out ended"
// that the scene wires (the dialogs act in them). Moves run on unscaled time, so they also run in a pause.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class GUIAnim : MonoBehaviour
{
	public float m_MoveTime = 0.3f;
	public UnityEvent m_MoveInEnded = new UnityEvent();
	public UnityEvent m_MoveOutEnded = new UnityEvent();

	// Each move gets a number; a move that was overtaken by a newer one does not end.
	int moveNumber;

	public void MoveIn(GUIAnimSystem.eGUIMove how = GUIAnimSystem.eGUIMove.Self)
	{
		gameObject.SetActive(true);
		Begin(true);
		Children(how, true);
	}

	public void MoveOut(GUIAnimSystem.eGUIMove how = GUIAnimSystem.eGUIMove.Self)
	{
		Children(how, false);
		Begin(false);
	}

	void Children(GUIAnimSystem.eGUIMove how, bool moveIn)
	{
		if (how != GUIAnimSystem.eGUIMove.SelfAndChildren)
		{
			return;
		}
		// Hidden children count too, so a move-in brings back what a move-out hid.
		ChildrenOf(transform, how, moveIn);
	}

	static void ChildrenOf(Transform parent, GUIAnimSystem.eGUIMove how, bool moveIn)
	{
		foreach (Transform child in parent)
		{
			GUIAnim anim = child.GetComponent<GUIAnim>();
			if (anim != null)
			{
				if (moveIn) anim.MoveIn(how); else anim.MoveOut(how);
			}
			else
			{
				ChildrenOf(child, how, moveIn);
			}
		}
	}

	void Begin(bool moveIn)
	{
		moveNumber++;
		if (gameObject.activeInHierarchy)
		{
			StartCoroutine(Move(moveIn, moveNumber));
		}
		else
		{
			// Nothing is on screen to animate: the move ends at once.
			End(moveIn);
		}
	}

	IEnumerator Move(bool moveIn, int number)
	{
		float t = 0f;
		while (t < m_MoveTime)
		{
			yield return null;
			t += Time.unscaledDeltaTime;
		}
		if (number == moveNumber)
		{
			End(moveIn);
		}
	}

	void End(bool moveIn)
	{
		if (moveIn)
		{
			m_MoveInEnded.Invoke();
		}
		else
		{
			gameObject.SetActive(false);
			m_MoveOutEnded.Invoke();
		}
	}
}

public class GUIAnimSystem : MonoBehaviour
{
	public enum eGUIMove
	{
		Self,
		SelfAndChildren
	}

	static GUIAnimSystem s_instance;

	public bool m_AutoAnimation = true;

	public static GUIAnimSystem Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<GUIAnimSystem>();
			}
			return s_instance;
		}
	}

	// Sets interactable on the buttons of this element and under it.
	public void EnableButton(Transform element, bool enable)
	{
		foreach (Button b in element.GetComponentsInChildren<Button>())
		{
			b.interactable = enable;
		}
	}
}
