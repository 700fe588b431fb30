/*
 * Runs the dialog announcing that the bonus background has expired. It activates its own
 * GameObject, and its OK button opens the background shop through the shared shop control before
 * hiding the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopUpExpiredBonusBG : MonoBehaviour
{
    #region Member variables
    public Text txtTitle;
    public Text txtContent;
    public Text txtOKBtn;
    #endregion

    #region Unity interface methods
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    #endregion

    #region Member methods
    private void Init()
    {
        txtTitle.text = ResourceManager.getText("bonus_expired_title", Languages.Package.INGAME);
        txtContent.text = ResourceManager.getText("bonus_expired_content", Languages.Package.INGAME);
        txtOKBtn.text = ResourceManager.getText("bonus_expired_ok", Languages.Package.INGAME);
    }
    #endregion

    #region Public methods
    /// <summary>
    /// Init runs before activation, so the localized texts are already set when the dialog appears.
    /// </summary>
    public void Show()
    {
        Init();
        this.gameObject.SetActive(true);
        Global.sound.play(enumSound.SFX_popup_open);
    }

    public void Hide()
    {
        this.gameObject.SetActive(false);
        Global.sound.play(enumSound.SFX_popup_close);
    }

    public void OnClickOKBtn()
    {
        Global.shopControl.onClick_Background();
        Hide();
    }
    #endregion
}
