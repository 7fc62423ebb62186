/*
 * Shows a tip overlay made of a dimmed background and a panel, both animated with GUIAnim.
 * Enabling the object refreshes the theme and slides both in. HideTip only slides them out; the
 * object stays active until MoveOutEnd is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class TipPanelController : MonoBehaviour {


    #region Fields

    public GUIAnim img_BlackBg;
    public GUIAnim img_TipPanel;
    public Text txt_TipText;

    private static TipPanelController s_instance;

    #endregion

    #region Properties

    /// <summary>
    /// Looks up the instance on first use. FindObjectOfType skips inactive objects, so this stays
    /// null while the panel is disabled.
    /// </summary>
    public static TipPanelController Instance {
        get {
            if (s_instance == null) {
                s_instance = FindObjectOfType( typeof( TipPanelController ) ) as TipPanelController;
            }
            return s_instance;
        }
    }

    #endregion

    #region Unity Methods

    void OnEnable() {
        TSUIController.Instance.UpdateThemeDisplay();
        img_BlackBg.MoveIn( GUIAnimSystem.eGUIMove.Self );
        img_TipPanel.MoveIn( GUIAnimSystem.eGUIMove.Self );
    }

    void OnDisable() {

    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Deactivating here means a later SetActive(true) runs OnEnable again and replays the move-in.
    /// </summary>
    public void MoveOutEnd() {
        this.gameObject.SetActive( false );
    }

    public void ShowTip() {

    }

    public void HideTip() {
        img_BlackBg.MoveOut( GUIAnimSystem.eGUIMove.Self );
        img_TipPanel.MoveOut( GUIAnimSystem.eGUIMove.Self );
    }

    #endregion

    #region Private Methods

    void Start() {

    }

    void Update() {

    }

    #endregion
}
