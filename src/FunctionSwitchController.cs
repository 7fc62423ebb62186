using UnityEngine;

/// <summary>
/// Option switches set in the scene, 1 on and 0 off. GamePanelController.RefreshOptionStatus reads
/// the laser and accurate-operation switches once and clears them to 0.
/// </summary>
public class FunctionSwitchController : MonoBehaviour {

    [Header("1 = on, 0 = off")]
    public int bUseAimAt;           // the aim line shows whenever the launcher is turned
    public int bDisplayLaser;       // read on a pause-menu restart: 1 turns the laser on (then cleared), 0 turns it off
    public int bAccurateOperation;  // only logged, and cleared to 0, on a pause-menu restart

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
