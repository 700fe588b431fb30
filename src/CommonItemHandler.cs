/*
 * Drives one pet-food slot in the dog play house. Load shows either the owned count or a price,
 * which is gold by level, fixed gold, or diamonds when the gold price is 0. A press starts a drag:
 * it records the item id and a payment type in DogPlayHouseHandler's static fields and shows the
 * shared cursorItem with this icon. Update polls the mouse every frame: it moves the cursor toward
 * the pointer, ends the drag when button 0 is released, and calls OnDropItemOnDog once the pointer
 * is more than 2 world units from where the press put the arrow. While
 * DogPlayHouseHandler.isLockItem is set, every slot cancels its drag and greys out.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Farm;
public class CommonItemHandler : MonoBehaviour, IPointerDownHandler
{
    public Image itemIcon;
    public GameObject gold;
    public GameObject diamond;
    public Text priceText;
    public Text amountText;
    public GameObject priceTag;
    private bool isdragging;
    private bool isMovingBack;
    public MsgPetItemConst curData;
    /// <summary>
    /// Stays 0 when the item is owned. When the item is not owned, a value of 0 means the diamond
    /// price is shown and offered instead.
    /// </summary>
    public long priceGold;

    /// <summary>
    /// Static, so all slots share it. It turns true when a drag passes the 2-unit distance and
    /// false on release.
    /// </summary>
    public static bool canPlaypet = false;


    public bool IsDragging()
    {
        return isdragging;
    }

    public void Load(MsgPetItemConst data)
    {
        priceGold = 0;
        curData = data;

        ResourceManager.getSprite((int)Kind.FOOD, data.Id, ref itemIcon, true, 1f);

        long count = UserData.instance.getItemCount((int)Kind.FOOD, data.Id);
        if (count > 0)
        {
            amountText.gameObject.SetActive(true);
            amountText.text = count.ToString();
            priceTag.SetActive(false);
        }
        else
        {
            amountText.gameObject.SetActive(false);
            priceTag.SetActive(true);    
            // The level-based price uses the player's current level here, and UpdatePrice lets a
            // caller pass a new level later.
            if(data.PriceGoldByLevel)
            {
               priceGold = UserData.instance.GetItempetPriceGoldbyLevel(data.Id, UserData.instance.level);
            }
            else
            {
                priceGold = data.PriceGold;
            }
          
            if (priceGold > 0)
            {
                gold.SetActive(true);
                diamond.SetActive(false);
                priceText.text = Utils.convertNumberToStringWithCommas(priceGold);
            }
            else
            {
                gold.SetActive(false);
                diamond.SetActive(true);
                priceText.text = data.PriceDiamond.ToString();        
            }
        }
    }

    public void OnPointerDown(PointerEventData data)
    {

        if (!DogPlayHouseHandler.isLockItem)
        {
            if (!isdragging)
            {            
                // Rods cannot be dragged while the play house progress bar is at or below 0. A
                // notice is shown and no drag starts.
                if(curData.Id == (int)FoodId.ROD_1 || curData.Id == (int)FoodId.ROD_2)
                {
                    if(DogPlayHouseHandler.instance.progressBar._value <= 0)
                    {                     
                        NotifyController.printID("out_of_rod");
                        return;
                    }
                }

                DogPlayHouseHandler.currentItemID = curData.Id;
                // Payment is chosen in order: an owned item, then gold if priced and affordable,
                // then diamonds if priced and affordable. Otherwise, including when both prices
                // are 0 or funds are short, FREE is recorded.
                if (UserData.instance.getItemCount((int)Kind.FOOD, curData.Id) > 0)
                {
                    DogPlayHouseHandler.currentMoneyType = MoneyType.USE_ITEM;
                }
                else
                {
                    if (priceGold > 0 && UserData.instance.isEnoughGold((int)priceGold, true))
                    {
                        DogPlayHouseHandler.currentMoneyType = MoneyType.USE_GOLD;
                    }
                    else if (curData.PriceDiamond > 0 && UserData.instance.isEnoughDiamond(curData.PriceDiamond, true))
                    {
                        DogPlayHouseHandler.currentMoneyType = MoneyType.USE_DIAMOND;
                    }
                    else
                    {
                        DogPlayHouseHandler.currentMoneyType = MoneyType.FREE;
                    }
                }
                isdragging = true;
                GameObject dragItem = DogPlayHouseHandler.instance.cursorItem;
                dragItem.GetComponent<SpriteRenderer>().sprite = this.itemIcon.sprite;
                dragItem.GetComponent<Transform>().position = this.itemIcon.transform.position;
                dragItem.SetActive(true);
                // Only alpha changes, to 0.3, while the cursor copy is shown; release sets it back
                // to 1.
                itemIcon.color = new Color(itemIcon.color.r, itemIcon.color.g, itemIcon.color.b, 0.3f);
                DogPlayHouseHandler.instance.triggerZone.SetActive(true);          
            }

            //check tut
            DogPlayHouseHandler.instance.HideTutorialHouse();
     
            // Runs on every unlocked press, even during a drag, and puts the arrow at the press
            // point with z -10. Update measures all drag distances from this point.
            DogPlayHouseHandler.instance.animArrow.gameObject.SetActive(true);
            DogPlayHouseHandler.instance.dogBowlGlow.gameObject.SetActive(true);     
            Vector3 pos = CameraManager.GetMainCamera().ScreenToWorldPoint(Input.mousePosition);
            DogPlayHouseHandler.instance.animArrow.GetComponent<Transform>().position = new Vector3(pos.x, pos.y, -10f);
        }
    }

    /// <summary>
    /// Recomputes only the price text and the gold and diamond icons. It leaves priceTag and
    /// amountText visibility as Load set them.
    /// </summary>
    public void UpdatePrice(int newLevel)
    {     
        if(curData.PriceGoldByLevel)
        {
             priceGold = UserData.instance.GetItempetPriceGoldbyLevel(curData.Id, newLevel);
        }
        else
        {
            priceGold = curData.PriceGold;
        }
      
        if (priceGold > 0)
        {
            gold.SetActive(true);
            diamond.SetActive(false);
            priceText.text = Utils.convertNumberToStringWithCommas(priceGold);
        }
        else
        {
            gold.SetActive(false);
            diamond.SetActive(true);
            priceText.text = curData.PriceDiamond.ToString();
        }
    }

    private void Update()
    {
        // Checked every frame, so locking mid-drag clears isdragging at once and greys the icon.
        if (DogPlayHouseHandler.isLockItem)
        {         
            isdragging = false;
            itemIcon.color = new Color(0.5f, 0.5f, 0.5f);
        }
        else
        {                               
           
            GameObject dragItem = DogPlayHouseHandler.instance.cursorItem;
            Vector3 pos = CameraManager.GetMainCamera().ScreenToWorldPoint(Input.mousePosition);
            Vector3 posArrow = DogPlayHouseHandler.instance.animArrow.GetComponent<Transform>().position;
            itemIcon.color = new Color(1, 1, 1);
            // Release is found by polling mouse button 0 instead of a pointer-up event, so it ends
            // the drag wherever the pointer is.
            if (isdragging && !Input.GetMouseButton(0))
            {
                isdragging = false;
                dragItem.SetActive(false);                                    
                itemIcon.color = new Color(itemIcon.color.r, itemIcon.color.g, itemIcon.color.b, 1f);
                DogPlayHouseHandler.instance.animArrow.gameObject.SetActive(false);
                DogPlayHouseHandler.instance.dogBowlGlow.gameObject.SetActive(false);
                DogPlayHouseHandler.instance.triggerZone.SetActive(false);
                canPlaypet = false;
            }

            if (isdragging)
            {
                if (DogPlayHouseHandler.instance.animArrow.gameObject.activeSelf)
                {
                
                    // Measured per axis against the arrow's press point. For example, pressing at
                    // (0,0) and moving to (1.5,0) hides the arrow, and (2.5,0) also passes the
                    // 2-unit check below.
                    if (Mathf.Abs(pos.x - posArrow.x) > 1 || Mathf.Abs(pos.y-posArrow.y)>1)
                    {                  
                        DogPlayHouseHandler.instance.animArrow.gameObject.SetActive(false);
                    }
                }

                // Nothing clears this after the first pass, so OnDropItemOnDog is called on every
                // frame the pointer stays more than 2 units from the press point.
                if (Mathf.Abs(pos.x - posArrow.x) > 2 || Mathf.Abs(pos.y - posArrow.y) > 2)
                {                                   
                    canPlaypet = true;
                    DogPlayHouseHandler.instance.OnDropItemOnDog();
              
                }
                pos.z = -1;
                // With Unity's default fixed step of 0.02, the factor is 0.4, so the cursor covers
                // 40% of the remaining gap each frame.
                dragItem.transform.position = Vector3.Lerp(dragItem.transform.position, pos, Time.fixedDeltaTime * 20.0f);               
            }
        }
    }
}
