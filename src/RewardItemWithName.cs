/*
 * Fills a reward tile from a category, type and amount, showing the item icon, amount and name,
 * and sets up the optional hint for that item. Props are drawn as a bag base with a half-scale
 * item icon on top. Other categories use the base image alone and disable the overlay icon.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardItemWithName : MonoBehaviour
{
    public ItemHintController hint;
    public Image baseIcon;
    public Image icon;

    public Text txt;
    public Text txtName;
    int cat;
    int type;
    long amount;
    public void init(int cat_, int type_, long amount_, string prefix = "x", bool nativeSize = false, bool loadImage = true)
    {
        cat = cat_;
        type = type_;
        amount = amount_;

        if (loadImage)
        {
            if (cat == (int)ShopCategory.PROPS)
            {
                ResourceManager.getSprite("order_bag", ref baseIcon, nativeSize);
                icon.enabled = true;
                ResourceManager.getSprite(cat, type, ref icon, nativeSize);
                RectTransform iconRect = icon.gameObject.GetComponent<RectTransform>();
                iconRect.pivot = new Vector2(0.6f, 0.6f);
                iconRect.anchoredPosition = Vector2.zero;
                iconRect.localScale = new Vector3(0.5f, 0.5f, 1f);
            }
            else
            {
                ResourceManager.getSprite(cat, type, ref baseIcon, nativeSize);
                icon.enabled = false;
            }
        }

        // An amount of exactly 1 shows without a prefix. Larger amounts get the prefix before the
        // comma-formatted number. Zero and negative amounts show the raw value, and negatives are
        // coloured red.
        if (amount > 0)
            if (amount == 1) txt.text = string.Empty + amount;
            else txt.text = prefix + Utils.convertNumberToStringWithCommas(amount);
        else txt.text = string.Empty + amount;

        if (amount < 0)
        {
            txt.color = Color.red;
        }
        else
        {
            txt.color = Color.white;
        }

        this.txtName.text = ResourceManager.getName(cat_, type_);

        if (hint != null)
        {
            hint.init(cat, type, 1, true);
        }
    }
}
