using UnityEngine;
using UnityEngine.UI;
using Farm;

public class DogSkinItem : MonoBehaviour
{
    public int skinID;
    // data skin của chó

    public SkeletonAnimation animSkindata;
    // Button và trạng thái được lựa chọn

    public Button btnSelect;
    public Text statusPet;

    // bảng hiện thời gian hết hạn và hiện trang phục gốc
    public Transform timePanel;
    public Transform originalPanel;

    public bool ishowTime;
    public bool isShowOriginal;

    // nút trong item để mở hiện bảng
    public Button btnShowTime;

    private Farm.MsgPet petinstance;

    private bool updatehasskin;
    private bool updateorngiskin;

    void Start()
    {
        btnShowTime.onClick.AddListener(() => showInfo());
        originalPanel.gameObject.SetActive(false);
        timePanel.gameObject.SetActive(false);

        ishowTime = false;
        isShowOriginal = false;
    }

    void Update()
    {
        // nếu là skin VIP đang được chọn
        if (updatehasskin)
        {
            long leftTime = petinstance.TimeSkin - UserData.getServerTimeLong();

            // nếu thời gian còn lại <0 thì chuyển đổi trang phục từ skin VIP về trang phục mặc định hoặc trang phục đang mặc
            if (leftTime < 0)
            {
                updatehasskin = false;
                statusPet.gameObject.SetActive(false);
                btnSelect.gameObject.SetActive(true);
                btnSelect.onClick.AddListener(() => HandleChoose());
                petinstance.CurSkin = 0;    // đánh dấu đã hủy kích hoạt skin VIP
            }
        }

        // nếu là trang phục gốc trong khi skin VIP đang được chọn
        if (updateorngiskin)
        {
            long leftTime = petinstance.TimeSkin - UserData.getServerTimeLong();

            // nếu hết hạn thì chuyển sang trạng thái Original
            if (leftTime < 0)
            {
                statusPet.text = ResourceManager.getText("choosing");
                statusPet.gameObject.SetActive(true);
                btnSelect.gameObject.SetActive(false);

                updateorngiskin = false;
            }
        }
    }

    void FixedUpdate()
    {
        if (ishowTime)
        {
            int remain = (int)petinstance.TimeSkin - UserData.getServerTime();

            if (remain > 0)
            {
                TextMesh _labelName = timePanel.GetComponentInChildren<TextMesh>();

                if (_labelName != null)
                {
                    _labelName.text = string.Format(ResourceManager.getText("skinremaintime"), Utils.ConvertSecondToString(remain, TIME_FORMAT.FULL));
                }
            }
        }
    }

    public void change(int id, Farm.MsgPet curPet)
    {
        skinID = id;
        petinstance = curPet;

        ishowTime = false;

        updatehasskin = false;
        updateorngiskin = false;

        //xử lý đồng hồ đếm ngược nếu kích hoạt đồng hồ thì quy về skin mặc định
        if (petinstance.TimeSkin < UserData.getServerTimeLong())
        {
            petinstance.CurSkin = 0;
        }

        // nếu là skin đang được chọn
        if (petinstance != null && skinID == petinstance.CurSkin)
        {
            statusPet.text = ResourceManager.getText("choosing");
            statusPet.gameObject.SetActive(true);
            btnSelect.gameObject.SetActive(false);

            updatehasskin = true;
        }
        // nếu là trang phục mặc định
        else if (petinstance.Id == skinID)
        {
            // trả về trạng thái default
            if (petinstance.CurSkin == 0)
            {
                statusPet.text = ResourceManager.getText("choosing");
                statusPet.gameObject.SetActive(true);
                btnSelect.gameObject.SetActive(false);
            }
            // quay về trang phục mặc định
            else
            {
                statusPet.gameObject.SetActive(false);
                btnSelect.gameObject.SetActive(true);
                btnSelect.onClick.AddListener(() => HandleChoose());

                updateorngiskin = true;
            }
        }
        else
        {
            statusPet.gameObject.SetActive(false);
            btnSelect.gameObject.SetActive(true);
            btnSelect.onClick.AddListener(() => HandleChoose());
        }

        ResourceManager.getAnimDog(id, animSkindata);

        // lấy thông tin chiếc nón hiện tại đang mặc
        int hatPet = 0;
        Farm.MsgPet msgHatAux = UserData.instance.GetInfoPet(curPet.Type, id, false);

        if (msgHatAux != null && msgHatAux.Wear != null)
        {
            hatPet = msgHatAux.Wear.Id;
        }

        // NEW DOG COLOR 
        string dogSkinName = PetInfo.getStringSkin(curPet.Type, hatPet, id);
        animSkindata.initialSkinName = dogSkinName;

        animSkindata.Reset();

        // làm cho trang phục hiển thị idle
        animSkindata.state.SetAnimation(0, "act_idle", false, null, 0f);
    }

    public void HandleChoose()
    {
        UserData.instance.send_PetChangeSkin(skinID);

        DogChooseSkin.instance.hideDialog();
    }

    // phần xử lý khi click vào để xem panel hiển thị đếm ngược thời gian tới hạn sử dụng
    private void showInfo()
    {
        // hiển thị đồng hồ đếm ngược nếu trong skin VIP
        if (petinstance != null && skinID == petinstance.CurSkin)
        {
            // kích hoạt hiển thị thời gian trên panel nếu chưa được mở
            if (!ishowTime)
            {
                // bật lên bảng hiển thị thời gian còn lại của skin
                timePanel.gameObject.SetActive(true);

                // đặt bảng thời gian còn lại của skin tại vị trí muốn hiển thị
                Vector3 pos = transform.position;
                pos.y += 1;
                pos.x -= 0.52f;

                // nếu vượt quá phạm vi thì phải điều chỉnh lại cho phù hơp
                if (pos.x > 2.01f)
                {
                    pos.x = 2.01f;
                }
                else if (pos.x < -3.1f)
                {
                    pos.x = -3.1f;
                }

                // set vị trí cuối cùng cần hiển thị
                timePanel.position = pos;

                // control animation của panel tăng/giảm kích cỡ
                //Reset lại animation
                timePanel.GetComponent<TweenScale>().ResetToBeginning();
                timePanel.GetComponent<TweenScale>().PlayForward();

                ishowTime = true;
            }
            // hoặc control batch nếu bị yêu cầu kích hoạt lúc đang mở
            else if (IsInvoking("HideClock"))
            {
                CancelInvoke("HideClock");
            }

            // sau 2 giây tự động ẩn panel
            Invoke("HideClock", 2f);
        }
        else if (petinstance.Id == skinID)
        {
            // kích hoạt hiển thị trang phục gốc trên panel nếu chưa được mở
            if (!isShowOriginal)
            {
                // bật lên bảng hiển thị trang phục gốc
                originalPanel.gameObject.SetActive(true);

                // đặt bảng trang phục gốc tại vị trí muốn hiển thị
                Vector3 pos = transform.position;
                pos.y += 1;
                pos.x -= 0.52f;

                // nếu vượt quá phạm vi thì phải điều chỉnh lại cho phù hơp
                if (pos.x > 2.01f)
                {
                    pos.x = 2.01f;
                }
                else if (pos.x < -3.1f)
                {
                    pos.x = -3.1f;
                }

                // set vị trí cuối cùng cần hiển thị
                originalPanel.position = pos;

                // hiển thị tên trang phục gốc

                TextMesh _labelName = originalPanel.GetComponentInChildren<TextMesh>();
                string _name = ResourceManager.getName(11, petinstance.Id);

                if (_labelName != null)
                {
                    _labelName.text = string.Format(ResourceManager.getText("originalskin"), _name);
                }

                isShowOriginal = true;
            }
            // hoặc control batch nếu bị yêu cầu kích hoạt lúc đang mở
            else if (IsInvoking("HideOrginal"))
            {
                CancelInvoke("HideOrginal");
            }

            // sau 2 giây tự động ẩn panel
            Invoke("HideOrginal", 2f);
        }
    }

    public void HideClock()
    {
        ishowTime = false;
        timePanel.GetComponent<TweenScale>().PlayReverse();
    }

    public void HideOrginal()
    {
        isShowOriginal = false;
        originalPanel.gameObject.SetActive(false);
    }
}
