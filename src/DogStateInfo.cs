using UnityEngine;
using UnityEngine.UI;
using Farm;

public class DogStateInfo : MonoBehaviour
{
    private enum Mode
    {
        Feed = 0, Play_Bath = 1, Fishing = 2
    }
    private Mode mode;
    public float value;

    public Text valueText;
    public RectTransform maskImage;
    public RectTransform grayImage;
    public RectTransform redImage;

    // giá trị gốc tại thời điểm _secbase
    [HideInInspector]
    public float _value;

    // maxixum cho thanh chỉ dẫn có thể chạy được
    [HideInInspector]
    public int _valueMax;

    // đây là thanh xuất hiện icon và khối đoạn đường chạy trên thanh đo, sẽ di chuyển từ trái sang phải, ngược lại sẽ tự động di chuyển, 1 Pixel tương đương 1 giây
    public RectTransform fullBarTrans;

    // đây là giá trị thời gian có thể che của bức hình đang chạy, sẽ phụ thuộc vào width của đường file image còn hiển thị
    public int maxWidth = 230;

    //Time010614: này là max có thể chạy đến, tương đương với thanh fullBar dưới cùng, nó sẽ phụ thuộc vào maximum cái chỉ số của Pre-Pro. Nghĩa là cho ăn tối đa vào
    public int maxBarTrans = 600;

    // đây là giá trị thời gian full, nhất thiết phải là kiểu này
    private long _timeFull;

    private long _secbase;
    private int _perMin;

    private int _dailyTotalFishingTime;
    private int _lastFishingTime;

    //Time010614: dùng để set giá trị last Fishing Time sao khi fishing xong
    public void SetLastFishingTime(int lastFishingTime)
    {
        _lastFishingTime = lastFishingTime;
    }

    // setValue dành cho thể dục
    public void SetFishingValue(int lastFishingTime, int maxFishTime, int totalFishingTime)
    {
        mode = Mode.Fishing;
        _lastFishingTime = lastFishingTime;
        _valueMax = maxFishTime;
        _dailyTotalFishingTime = totalFishingTime;
    }

    // hàm set này là dành cho tắm, chơi game
    public void SetValue(float _val, long _sec, int _per, int _max)
    {
        mode = Mode.Play_Bath;
        _value = _val;
        _secbase = _sec;
        _perMin = _per;
        _valueMax = _max;
        calculateValue();
    }

    // hàm set dành riêng cho full No
    public void SetTimeValue(long _val)
    {
        mode = Mode.Feed;
        _timeFull = _val;
        calculateTime();
    }

    void Update()
    {
        if (mode == Mode.Feed)
        {
            calculateTime();
        }
        else if (mode == Mode.Play_Bath)
        {
            calculateValue();
        }
        else if (mode == Mode.Fishing)
        {
            CalculateFishingData();
        }
    }

    //Time010614: cái này là set value cho Happy và Tidy bên Dog Play House, giống như cho ăn, chỗ này ko co3 sự xuất hiện của con chó
    public void calculateValue()
    {
        // trường hợp value điểm sẵn có đã vượt quá hoặc bằng 0 biến _secBase cũng bằng 0 thì gán điểm hiện tại bằng 0
        if (_value <= 0 || _secbase == 0)
        {
            value = 0;
        }
        else
        {
            long time = UserData.getServerTimeLong() - _secbase;
            int sad = (int)(time / 60) * _perMin;
            //tính toán giá trị tham chiếu tại thời điểm t
            value = _value - sad;
            //giá trị value nếu nhỏ hơn 0 thì auto gán bằng 0
            if (value <= 0)
            {
                value = 0;
            }
        }

        // chia tỷ lệ value hiện tại với điểm tối đa để cho valueáp dụng vào thanh chỉ dẫn
        value = value / _valueMax;
        valueText.text = string.Empty + (int)(value * 100) + "%";

        //Time010614: đơn giản là nếu bé đói thì hiện màu đỏ, ngược lại là màu xám, xong
        if (value <= 0)
        {
            grayImage.gameObject.SetActive(false);
            redImage.gameObject.SetActive(true);
            maskImage.sizeDelta = new Vector2(maskImage.sizeDelta.x, 0);
        }
        else
        {
            grayImage.gameObject.SetActive(true);
            redImage.gameObject.SetActive(false);
            //này là giá trị giu lại độ dài của hình ảnh muốn hiển thị, vì vậy bocj tách của hình ảnh sẽ phụ thuc vào đây
            float mask = value * maxWidth;
            //cái này là điều chỉnh lại width của hình, để trong unity còn co dãn hiển thị cho đúng tỷ lệ
            maskImage.sizeDelta = new Vector2(maskImage.sizeDelta.x, mask);
        }

        // cái này đơn giần là giá trị chiều dài đoạn đường chạy chỉ dẫn
        if (fullBarTrans != null)
        {
            //giá trị hiện tại * 600 pixel / tổng max value được cho ăn = giá trị iocn và đoạn đường chạy phía sau
            fullBarTrans.sizeDelta = new Vector2(_value * maxBarTrans / _valueMax, fullBarTrans.sizeDelta.y);
        }
    }


    /// <summary>
    /// Đếm giờ trả
    /// </summary>
    public void calculateTime()
    {
        float value2 = 0;
        if (_timeFull > UserData.getServerTimeLong())
        {
            value2 = (float)(_timeFull - UserData.getServerTimeLong());
        }
        else
        {
            value2 = 0;
        }

        value = value2;
        if (value <= 0)
        {
            value = 0;
            grayImage.gameObject.SetActive(false);
            redImage.gameObject.SetActive(true);
            maskImage.sizeDelta = new Vector2(maskImage.sizeDelta.x, 0);
            valueText.text = "0%";
        }
        else
        {
            grayImage.gameObject.SetActive(true);
            redImage.gameObject.SetActive(false);

            if (value < 86400f)
            {
                float mask = value / 86400f;
                mask = mask * maxWidth;
                maskImage.sizeDelta = new Vector2(maskImage.sizeDelta.x, mask);
            }
            else
            {
                maskImage.sizeDelta = new Vector2(maskImage.sizeDelta.x, maxWidth);
            }

            valueText.text = Utils.ConvertSecondToString((int)value, TIME_FORMAT.DAY_HOUR_THEN_MORE_DETAILS);
        }

        if (fullBarTrans != null)
        {
            float aux = Mathf.Clamp(value2, 0, 84600f);

            fullBarTrans.sizeDelta = new Vector2(aux * maxBarTrans / 84600f, fullBarTrans.sizeDelta.y);
        }

    }

    // hàm tính toán thể dục
    public void CalculateFishingData()
    {
        // value là giá trị thời gian mà con chó được đi bơi cách đây bao lâu
        int deltaTime = UserData.getServerTime() - _lastFishingTime;

        //Time010614: thời gian mỗi lần được bơi bằng khoảng cách giữa 2 lần cho chó tập thể dục trong ngày (all/3)
        int mod = _dailyTotalFishingTime / _valueMax;

        //Time010614: giá trị sẶ so sánh với maximum, nếu nhỏ hơn thì hiện màu xám, ngược lại là đỏ
        // nếu value trả về nhỏ hơn max thì gán cho taskTime bằng giá trị với delta time lấy được
        int taskTime = Mathf.FloorToInt(deltaTime / mod);

        // giá trị tối đa để so sánh
        int maximumValue = _valueMax;

        //Time010614: time phía dưới sẽ hiện time mà bé chỏ đc tập thể dục lần 1
        int timemod = deltaTime % mod;
        int time = mod - timemod;

        _value = taskTime;
        _valueMax = maximumValue;

        // cái này là máu nếu value vượt là value max và lấy max để hiển thị cho chuẩn, chứ ko thì sẽ lọt và ok~
        if (taskTime < maximumValue)
        {
            grayImage.gameObject.SetActive(true);
            redImage.gameObject.SetActive(false);
            valueText.text = Utils.ConvertSecondToString(time, TIME_FORMAT.FULL) + "   " + taskTime + "/" + maximumValue;
        }
        else
        {
            valueText.text = maximumValue + "/" + maximumValue;
        }

        // nếu giá trị trả về nhỏ hơn max thì hiển thị các giá trị
        if (taskTime < maximumValue)
        {
            // này là điều chỉnh độ dài của file hình muốn load
            float mask = (float)taskTime / (float)maximumValue;
            mask = mask * maxWidth;

            // này là điều chỉnh lại width của hình
            maskImage.sizeDelta = new Vector2(maskImage.sizeDelta.x, mask);
        }
        else
        {
            maskImage.sizeDelta = new Vector2(maskImage.sizeDelta.x, maxWidth);
        }

        // điều chỉnh lại fullBar và cho nó di chuyển, ứng với giá trị bên trên
        // set lại tỷ lệ co dãn tối đa cho thanh value full
        if (fullBarTrans != null)
        {
            float aux = Mathf.Clamp(taskTime, 0, maximumValue);
            fullBarTrans.sizeDelta = new Vector2(aux * maxBarTrans / maximumValue, fullBarTrans.sizeDelta.y);
        }
    }
}
