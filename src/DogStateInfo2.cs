using UnityEngine;
using UnityEngine.UI;
using Farm;

public class DogStateInfo2 : MonoBehaviour
{
    public Text playNowText;
    public Text fullTimeRemain;
    public GameObject playNowBtn;
    public GameObject timeBG;

    DogPlayHouseHandler.RoomName currentRoom;
    Farm.MsgPet info;
    Farm.MsgPetConst petConst;

    private float _timeleft;

    public void SetValue(DogPlayHouseHandler.RoomName _room, Farm.MsgPet _info)
    {
        info = _info;
        currentRoom = _room;

        petConst = UserData.instance.GetConstPet(_info.Type, info.Id);
    }

    void Update()
    {
        calculateValue();
    }

    public void calculateValue()
    {
        bool showPlayNowBTN = false;
        bool showMeter = false;

        if (currentRoom == DogPlayHouseHandler.RoomName.PlayRoom)
        {
            int deltaTime = UserData.getServerTime() - (int)info.SecHappyBase;
            float sad = (float)deltaTime * (petConst.HappyDecreasePerMinute / 60f);
            float value = info.Happy - sad;
            value = Mathf.Clamp(value, 0, petConst.HappyMax);
            if (value <= 0)
            {
                value = 0;
                showPlayNowBTN = false;
                showMeter = false;
            }
            else
            {
                //Time100306140614: nếu value lớn hơn 75% numberMax thì mới hiện nút lựa chọn hồi phục nhanh
                float bchmark = 0.75f * petConst.HappyMax;
                if (value > bchmark)
                {
                    showPlayNowBTN = true;
                }
                showMeter = true;
            }
            //Tính số giây da~ sử dụng nếu value bé hơn maximum
            float leftExcitedValue = value / petConst.HappyDecreasePerMinute * 60;

            //Comment này dùng để tính toán giá năng lượng sử dụng để hồi phục
            int number = Mathf.FloorToInt(leftExcitedValue / UserData.instance.constPetGeneral.PlayResetDiamondPriceInterval) + 1;
            int priceRecovery = number * UserData.instance.constPetGeneral.PlayResetDiamondPricePerInterval;
            if (priceRecovery < UserData.instance.constPetGeneral.PlayResetDiamondPriceMin)
            {
                priceRecovery = UserData.instance.constPetGeneral.PlayResetDiamondPriceMin;
            }

            //Time100306140614: xử lý text hiển thị ở phía dưới
            fullTimeRemain.text = Utils.ConvertSecondToString((int)leftExcitedValue, TIME_FORMAT.FULL);

            playNowText.text = ResourceManager.getText("dog_reset_play").Replace("<price>", priceRecovery.ToString());

            // ẩn nút play now nếu số lần chơi hôm nay lớn hơn số lần tối đa trong ngày trừ 3
            if (info.PlayToday > petConst.PlayMaxDaily - 3)
            {
                showPlayNowBTN = false;
            }
        }
        else if (currentRoom == DogPlayHouseHandler.RoomName.DinningRoom)
        {
            // thời gian hiện đếm ngược
            double timeleftf = info.TimeFull - UserData.getServerTimeLong();
        }
        // hàm xử lý cho tidy hồi phục
        else if (currentRoom == DogPlayHouseHandler.RoomName.BathRoom)
        {
            int deltaTime = UserData.getServerTime() - (int)info.SecTidyBase;
            float sad = (float)deltaTime * (petConst.TidyDecreasePerMinute / 60f);
            float value = info.Tidy - sad;
            value = Mathf.Clamp(value, 0, petConst.TidyMax);
            if (value <= 0)
            {
                value = 0;
                showPlayNowBTN = false;
                showMeter = false;
            }
            else
            {
                //Time010614: nếu value lớn hơn 75% numberMax thì mới hiện nút lựa chọn hồi phục nhanh
                float bchmark = 0.75f * petConst.TidyMax;
                if (value > bchmark)
                {
                    showPlayNowBTN = true;
                }
                showMeter = true;
            }
            //Tính số giây da~ sử dụng nếu value bé hơn maximum
            float leftExcitedValue = value / petConst.TidyDecreasePerMinute * 60;

            //Comment này dùng để tính toán giá năng lượng sử dụng để hồi phục
            int number = Mathf.FloorToInt(leftExcitedValue / UserData.instance.constPetGeneral.BathResetDiamondPriceInterval) + 1;
            int priceRecovery = number * UserData.instance.constPetGeneral.BathResetDiamondPricePerInterval;
            if (priceRecovery < UserData.instance.constPetGeneral.BathResetDiamondPriceMin)
            {
                priceRecovery = UserData.instance.constPetGeneral.BathResetDiamondPriceMin;
            }

            //Time010614: xử lý text hiển thị ở phía dưới
            fullTimeRemain.text = Utils.ConvertSecondToString((int)leftExcitedValue, TIME_FORMAT.FULL);

            playNowText.text = ResourceManager.getText("dog_reset_bath").Replace("<price>", priceRecovery.ToString());

            // ẩn nút play now nếu số lần tắm hôm nay lớn hơn số lần tối đa trong ngày trừ 3
            if (info.BathToday > petConst.BathMaxDaily - 3)
            {
                showPlayNowBTN = false;
            }
        }

        playNowBtn.SetActive(showPlayNowBTN);
        timeBG.SetActive(showMeter);
    }
}
