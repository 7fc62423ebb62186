/*
 * Holds inspector references to a level page's background and its level objects.
 */
using UnityEngine;

public class LevelPageProperty : MonoBehaviour {

    public GameObject obj_PageBg;
    public GameObject[] obj_Levels;

	void Start () {
        
	}
	
	void Update () {
	}
}
