/*
 * Runs the bonus background offer dialog: Show turns the container on, fills the texts from
 * localized strings and plays the open sound. Hide turns it off, hides the moving NPC if it is
 * still shown, and plays the close sound.
 */
using UnityEngine;
using UnityEngine.UI;


public class PopUpBonusBG : MonoBehaviour
{
    #region Member variables
    private bool m_IsShow;

    public GameObject container;
    public Text txtIntro;
    public Text txtExpire;
    public Text txtOKBtn;
    #endregion

    #region Unity interface methods
    void Awake()
    {

    }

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
        txtIntro.text = ResourceManager.getText("bonus_background_content", Languages.Package.INGAME);
        txtExpire.text = ResourceManager.getText("bonus_background_expire", Languages.Package.INGAME);
        txtOKBtn.text = ResourceManager.getText("bonus_background_ok", Languages.Package.INGAME);
    }
    #endregion

    #region Public methods
    /// <summary>
    /// The texts are reloaded on every Show, so each opening uses the current localized strings.
    /// </summary>
    public void Show()
    {
        container.gameObject.SetActive(true);
        Init();
        m_IsShow = true;
        Global.sound.play(enumSound.SFX_popup_open);
    }

    public void Hide()
    {
        container.gameObject.SetActive(false);
        m_IsShow = false;
        if (NPCMovingScript.GetInstance() != null && NPCMovingScript.GetInstance().IsShow())
        {
            NPCMovingScript.GetInstance().Hide();
        }
        Global.sound.play(enumSound.SFX_popup_close);
    }

    /// <summary>
    /// The flag follows only Show and Hide calls, not changes made to the container from elsewhere.
    /// </summary>
    public bool IsShow()
    {
        return m_IsShow;
    }
    #endregion
}
