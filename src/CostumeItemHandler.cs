using UnityEngine;
using UnityEngine.UI;
using Farm;

public class CostumeItemHandler : MonoBehaviour
{
    public Image itemIcon;
    public GameObject objBuy;
    public GameObject objChoose;
    public GameObject objSelected;

    private MsgPetWearItem info;

    private MsgPetWearConst wearconst;

    // Use this for initialization
    void Start ()
    {

	}

    // Update is called once per frame
    void Update ()
    {

    }

    // load
    public void Load(int petType, MsgPetWearItem data)
    {
        gameObject.SetActive(true);
        info = data;
        wearconst = UserData.instance.Const_GetPetWearInfo(petType, info.Id);
        ResourceManager.getSprite(21, data.Id, ref itemIcon);
        UpdateStatus();
    }

    public void UpdateStatus()
    {
        objBuy.SetActive(false);
        objChoose.SetActive(false);
        objSelected.SetActive(false);
        if(info.Id == 0)
        {
            // khong co item nao
            return;
        }
        MsgPet pet = DogPlayHouseHandler.instance.GetSelectedPetInfo();
        int skin = DogPlayHouseHandler.instance.GetSelectedPetCurskin();
        if(skin == info.Id)
        {
            // item dang dc mang
            objSelected.SetActive(true);
        }
        else if (UserData.instance.Pethouse_OwnerWearitem(info.Id))
        {
            // item da so huu
            objChoose.SetActive(true);
        }
        else {
            // hien thi tab gia mua item
            objBuy.SetActive(true);
        }
    }

    public void onWearItemClick()
    {
        DogPlayHouseHandler.instance.HideTutorialHouse();

		int index = -1;
		int petId = -1;
        int petIndex = -1;

		//get petId
		MsgPet pet = DogPlayHouseHandler.instance.GetSelectedPetInfo ();
        int skin = DogPlayHouseHandler.instance.GetSelectedPetCurskin();
        if (pet != null)
        {
			petId = pet.Id;
			petIndex = UserData.instance.getIndexOfPet (pet.Type, petId);
		}

        DogPlayHouseHandler.instance.Wear_hidebuyBtn();

        // bo item
        if (info.Id == 0)
        {
            // neu khong co item nao dang mac thi khong can xu ly
            // chi can set info vao cho dung
            if (pet.Wear == null || pet.Wear.Id == info.Id)
            {
                if (skin != info.Id)
                {
                    DogPlayHouseHandler.instance.Wear_SetWearOld(0);
                    DogPlayHouseHandler.instance.Wear_UpdateListSubitem();
                }
            }
            else
            {
			    UserData.instance.Pet_sendRequestChangeWear (petIndex, petId, index, pet.Type);
            }
        }
        //doi item
        else if (UserData.instance.Pethouse_OwnerWearitem(info.Id))
        {
            // da so huu item
            // chuyen sang trang bi item
            if (pet.Wear != null && pet.Wear.Id == info.Id)
            {
                // neu da mac item roi thi khi bam vao khong can request 
                // chi can set lai old item
                DogPlayHouseHandler.instance.Wear_SetWearOld(pet.Wear.Id);
                DogPlayHouseHandler.instance.Wear_UpdateListSubitem();
            }
            else
            {
                index = UserData.instance.WearStore_GetWearIndex(info.Id);
			    UserData.instance.Pet_sendRequestChangeWear (petIndex, petId, index, pet.Type);
            }
        }
        // bam vao item chua so huu chi can show ra bang thong tin item
        // item nay,
        // kiem tra xem so huu duoc hay chuw
        // neu chua so huu thi may cai gia item, co gia thi hien button chi ngay nhu the nao, khong co thi thoi,
        else if(wearconst != null)
        {
            if (wearconst.PriceDiamond > 0)
            {
                DogPlayHouseHandler.instance.Wear_SetBtnBuyDiamond(wearconst.PriceDiamond);
            }
            if (wearconst.PriceGold > 0)
            {
                DogPlayHouseHandler.instance.Wear_SetBtnBuyGold(wearconst.PriceGold);
            }
            DogPlayHouseHandler.instance.wear_SetWearStoreTrial(wearconst.Id);
            DogPlayHouseHandler.instance.Wear_UpdateListSubitem();
        }
        if(wearconst != null)
            DogPlayHouseHandler.instance.ShowPopupWearInfo(wearconst);
        else
            DogPlayHouseHandler.instance.HidePopupWearInfo();
    }

    public MsgPetWearItem GetInfo()
    {
        return info;
    }

}
