/*
 * Drives the top strip of the cat skill order panel, which shows either how many customers remain
 * or a countdown to the next local midnight, and toggles the sell and cancel buttons. Show
 * activates the container and fills the text from CatSkillOrderManager's remaining invite count.
 * When that count is zero, InitInfoText starts the countdown, and Update shortens it each frame.
 * Button handlers pass sell and reject actions to CatSkillOrderManager, and OnSell hides both
 * buttons before playing the box animation.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class CatSkillOrderTopManager : MonoBehaviour
{
    public GameObject container;
    public Text txtInfo;
    public GameObject btnsSell;
    public GameObject btnCancel;
    /// <summary>
    /// Set in Awake, so GetInstance returns null until this component has awoken.
    /// </summary>
    public static CatSkillOrderTopManager m_Instance;
    private TimeSpan m_TimeRemain;
    /// <summary>
    /// Template with a "&lt;time&gt;" placeholder. It is filled only by InitInfoText's
    /// zero-customer branch, which is also the only place that makes the countdown positive, so
    /// Update reads it only after it is set.
    /// </summary>
    private string txtCatSkillWait;
    public GameObject boxHolderAnim;
	
	
    void Awake()
    {
        m_Instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (CatSkillOrderManager.GetInstance().GetInviteRemain() <= 0)
        {
            if (m_TimeRemain.TotalSeconds > 0)
            {
                this.txtInfo.text = this.txtCatSkillWait.Replace("<time>", Utils.ConvertSecondToString((int)m_TimeRemain.TotalSeconds, TIME_FORMAT.FULL));
                // Subtracts the frame time truncated to whole milliseconds; for example, a 16.7 ms
                // frame removes 16 ms. The text above shows the value before this step, and
                // refreshing stops once the span reaches zero.
                m_TimeRemain = m_TimeRemain.Subtract(new TimeSpan(0, 0, 0, 0, (int)(Time.deltaTime * 1000)));
            }
        }
    }

    void Init()
    {

    }

    public void Show()
    {
        container.gameObject.SetActive(true);
        InitInfoText(CatSkillOrderManager.GetInstance().GetInviteRemain());
    }

    public void Hide()
    {
        container.gameObject.SetActive(false);
    }

    public static CatSkillOrderTopManager GetInstance()
    {
        if (m_Instance != null)
            return m_Instance;

        return null;
    }


    public void InitInfoText(int customerRemain)
    {
        if (!IsInstanceNotNull())
        {
            return;
        }

        if (customerRemain > 0)
        {
            this.txtInfo.text = ResourceManager.getText("cat_skill_customer_remain", Languages.Package.INGAME).Replace("<num>", "<color=#00FF00>"
                + customerRemain + "</color>");
        }
        else
        {
            DateTime now = UserData.getTimeNow();
            DateTime tomorrow = now.AddDays(1);
            // Rebuilding the date from year, month and day drops the time of day, so the span runs
            // to the next midnight; for example, at 22:30 it is 1 h 30 min.
            tomorrow = new DateTime(tomorrow.Year, tomorrow.Month, tomorrow.Day);

            this.m_TimeRemain = tomorrow.Subtract(now);
            txtCatSkillWait = ResourceManager.getText("cat_skill_wait", Languages.Package.INGAME);
            this.txtInfo.text =  txtCatSkillWait.Replace("<time>", Utils.ConvertSecondToString((int)m_TimeRemain.TotalSeconds, TIME_FORMAT.FULL));
        }
    }

    public void OnClickBtnFindCustomer()
    {
        ShowButtonSell();
        ShowButtonCancel();
    }

    public void ShowButtonSell()
    {
        if (IsInstanceNotNull())
        {
            this.btnsSell.gameObject.SetActive(true);
        }
    }

    public void HideButtonSell()
    {
        if (IsInstanceNotNull())
        {
            this.btnsSell.gameObject.SetActive(false);
        }
    }

    public void ShowButtonCancel()
    {
        if (IsInstanceNotNull())
        {
            this.btnCancel.gameObject.SetActive(true);
        }
    }

    public void HideButtonCancel()
    {
        if (IsInstanceNotNull())
        {
            this.btnCancel.gameObject.SetActive(false);
        }
    }


    public void OnClickButtonSell()
    {
        CatSkillOrderManager.GetInstance().OnClickBtnSell();
    }

    public void OnSell()
    {
        HideButtonSell();
        HideButtonCancel();

        // The Unity object test skips the animation when boxHolderAnim is unassigned or destroyed.
        if (boxHolderAnim)
        {
            boxHolderAnim.GetComponent<BoxAnimHandler>().Show();
        }
    }

    public void OnClickButtonCancel()
    {
        string popupTitle = ResourceManager.getText("cat_skill_cancel_title", Languages.Package.INGAME);
        string popupContent = ResourceManager.getText("cat_skill_cancel_content", Languages.Package.INGAME);
        string yesLabel = ResourceManager.getText("yes", Languages.Package.INGAME);
        string noLabel = ResourceManager.getText("no", Languages.Package.INGAME);

        // RejectCustomer is passed as the dialog's callback.
        InteractiveDialogHandler.instance.InstanceShowYesNoDialog(popupTitle, popupContent, yesLabel, noLabel, RejectCustomer);
    }

    private void RejectCustomer()
    {
        HideButtonCancel();
        HideButtonSell();
        CatSkillOrderManager.GetInstance().RejectCustomer();
    }

    private bool IsInstanceNotNull()
    {
        return m_Instance != null;
    }
}
