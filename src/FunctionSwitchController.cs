using UnityEngine;

/// <summary>
/// Option switches set in the scene, 1 on and 0 off. GamePanelController.RefreshOptionStatus reads
/// the laser and accurate-operation switches once and clears them to 0.
/// </summary>
public class FunctionSwitchController : MonoBehaviour {

    [Header("1 = on, 0 = off")]
    public int bUseAimAt;           // the aim line shows whenever the launcher is turned
    public int bDisplayLaser;       // the launcher shows its laser on the next level
    public int bAccurateOperation;  // the precise-aim slider on the next level

    public static FunctionSwitchController s_instance;

    public static FunctionSwitchController Instance
    {
        get
        {
            if (s_instance == null)
            {
                s_instance = FindObjectOfType<FunctionSwitchController>();
            }
            return s_instance;
        }
    }
}
