/*
 * Controls one pet cell: SetPet stores the pet's data, shows either a choose button or the pet's
 * current garden, and switches the displayed pet. Each frame, CheckStatus swaps between hungry and
 * happy animations only when the hunger state changes. While the clock popup is active, it follows
 * the cell with a clamped x. Tapping the clock button scales in a popup showing the time until
 * hunger, which FixedUpdate refreshes, and the popup hides itself after two seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public class CellPetController : MonoBehaviour
{
    public Button changePet;
    public Button btnShowTime;
    public Text statusPet;
    public PetGardenBehavior pet;
    public Transform popupTime;

    private bool selected;
    /// <summary>
    /// Last hunger state seen by CheckStatus. It starts false, so a pet that is already hungry
    /// plays the hungry animation on the first Update.
    /// </summary>
    private bool ishungry;
    private int idpet;
    private bool isShowTime;

    private Farm.MsgPetAuto petinfo;

    // Use this for initialization
    void Start()
    {
        Text text = changePet.GetComponentInChildren<Text>();
        if (text != null)
            text.text = ResourceManager.getText("choose", Languages.Package.INGAME);


        changePet.onClick.AddListener(() =>
        {
            ChangePet();
        }
        );
        ishungry = false;
        pet.playIdle();
        btnShowTime.onClick.AddListener(() =>
        {
            showClock();
        }
        );
        popupTime.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        CheckStatus();
        if (popupTime.gameObject.activeInHierarchy)
        {
            Vector3 pos = transform.position;
            // Places the popup one world unit above the cell, with x clamped to the range -0.88 to
            // 1.01.
            pos.y++;
            if (pos.x > 1.01f)
            {
                pos.x = 1.01f;
            }
            else if (pos.x < -0.88f)
            {
                pos.x = -0.88f;
            }
            popupTime.position = pos;
        }
    }

    void FixedUpdate()
    {
        if (!pet.IsHungry())
        {
            TextMesh text = popupTime.GetComponentInChildren<TextMesh>();
            if (text != null)
            {
                text.text = string.Format(ResourceManager.getText("hungry_time_pet_status", Languages.Package.INGAME), Utils.ConvertSecondToString(pet.RemainTimeToHungry(), TIME_FORMAT.FULL));
            }
        }

    }

    public void HideClock()
    {
        isShowTime = false;
        popupTime.GetComponent<TweenScale>().PlayReverse();
    }

    private void showClock()
    {
        if (!pet.IsHungry())
        {
            if (!isShowTime)
            {
                isShowTime = true;
                popupTime.gameObject.SetActive(true);
                popupTime.GetComponent<TweenScale>().ResetToBeginning();
                popupTime.GetComponent<TweenScale>().PlayForward();
            }
            else
            {
                // A second tap while the popup is shown cancels the pending hide, so the call
                // below restarts the two-second timer instead of hiding early.
                if (IsInvoking("HideClock"))
                {
                    CancelInvoke("HideClock");
                }
            }

            Invoke("HideClock", 2);
        }
    }


    public void SetPet(Farm.MsgPetAuto _pet)
    {
        petinfo = _pet;
        idpet = _pet.Id;
        checkGarden();
        pet.SwitchPet(idpet);
    }

    public void checkGarden()
    {
        // A positive garden number means the pet is already placed in that garden, so the choose
        // button is replaced by the garden label.
        if (petinfo.Garden > 0)
        {
            changePet.gameObject.SetActive(false);
            statusPet.gameObject.SetActive(true);
            statusPet.text = ResourceManager.getText("current_garden", Languages.Package.INGAME) + " " + petinfo.Garden;
        }
        else
        {
            changePet.gameObject.SetActive(true);
            statusPet.gameObject.SetActive(false);
        }
    }

    private void CheckStatus()
    {
        if (pet.IsHungry())
        {
            if (!ishungry)
            {
                pet.playHungry();
                ishungry = true;
            }
        }
        else
        {
            if (ishungry)
            {
                pet.playHappy();
                ishungry = false;
            }
        }
    }

    public void ChangePet()
    {

        UserData.instance.sendRequestChangeAutoPet(idpet, UserData.instance.PetIndex(idpet));
    }
}
