// Stand-in for Transitioner (outside SDK, a screen-wipe transition asset): the wipe only draws, so here it
// holds its settings (_transitionBlockAnimationTime, _transitionOrderPrefab with its TransitionOrderSideWipe
// and _startSide) and records each transition call in Transitions, e.g. "Out Right", "In Right".
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public enum TransitionStartSide
{
	Left,
	Right,
	Top,
	Bottom
}

public class TransitionOrderSideWipe : MonoBehaviour
{
	public TransitionStartSide _startSide;
}

public class Transitioner : MonoBehaviour
{
	static Transitioner s_instance;

	public float _transitionBlockAnimationTime = 0.5f;
	public GameObject _transitionOrderPrefab;
	public List<string> Transitions = new List<string>();

	public static Transitioner Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = FindObjectOfType<Transitioner>();
			}
			return s_instance;
		}
	}

	public void TransitionOutWithoutChangingScene()
	{
		Transitions.Add("Out " + Side());
	}

	public void TransitionInWithoutChangingScene()
	{
		Transitions.Add("In " + Side());
	}

	string Side()
	{
		TransitionOrderSideWipe wipe = _transitionOrderPrefab != null ? _transitionOrderPrefab.GetComponent<TransitionOrderSideWipe>() : null;
		return wipe != null ? wipe._startSide.ToString() : "";
	}
}
