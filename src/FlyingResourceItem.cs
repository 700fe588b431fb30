/*
 * Shows a floating resource-change label. Init sets the signed, comma-formatted amount in green or
 * red and loads the icon and background sprites. It then plays a position tween that rises 1.5
 * world units from a start point pushed right so the text's left end stays inside the parent.
 * Callback deactivates the object. The object must sit under a parent RectTransform, and that
 * parent's own parent supplies the scale used for the text width.
 */
using UnityEngine;
using UnityEngine.UI;

public class FlyingResourceItem : MonoBehaviour 
{
	public Image bgImage;
	public Image image;
	public Text txtAmount;

	public TweenPosition twPos;

	public Color greenColor;
	public Color redColor;

	int cat;
	int type;
	long amount;
	public float randomRange = 2.0f;

    // Use this for initialization
    void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}

	public void init(int cat_, int type_, long amount_)
	{
		cat = cat_;
		type = type_;
		amount = amount_;
		
		// Only positive amounts get a "+" prefix; zero gets none and falls into the red branch
		// below, like a loss.
		txtAmount.text = (amount > 0 ? "+" : string.Empty) + Utils.convertNumberToStringWithCommas(amount);
		
		if(amount > 0)
		{
			txtAmount.color = greenColor;
		}
		else
		{
			txtAmount.color = redColor;
		}

		ResourceManager.getSprite(cat, type, ref image, true, 1f);
		RectTransform rect = image.gameObject.GetComponent<RectTransform>();
		// Category 20 gets the "order_bag" background and a half-size icon with a pivot at (0.6,
		// 0.6). Any other category gets the "empty" background and a full-size, centred icon.
		if(cat == 20)
		{
			ResourceManager.getSprite("order_bag", ref bgImage, true, 1f, true);
			rect.pivot = new Vector2(0.6f, 0.6f);
			rect.anchoredPosition = Vector2.zero;
			rect.localScale = new Vector3(0.5f, 0.5f, 1.0f);
		}
		else
		{
			ResourceManager.getSprite("empty", ref bgImage, false, 1f, true);
			rect.pivot = new Vector2(0.5f, 0.5f);
			rect.anchoredPosition = Vector2.zero;
			rect.localScale = Vector3.one;
		}

        
        RectTransform parentRect = transform.parent.gameObject.GetComponent<RectTransform>();
        Vector3[] worldCorners = new Vector3[4];
        // GetWorldCorners fills bottom-left, top-left, top-right, bottom-right, so index 0 gives
        // the parent's left edge.
        parentRect.GetWorldCorners(worldCorners);
        RectTransform canvasRect = transform.parent.parent.gameObject.GetComponent<RectTransform>();

        // preferredWidth is in local units; multiplying by the grandparent's x scale turns it into
        // a world-space width.
        float txtWidth = txtAmount.preferredWidth * canvasRect.localScale.x;
        float parentWidth = worldCorners[2].x - worldCorners[0].x;
        float parentHeight = worldCorners[1].y - worldCorners[0].y;
        float txtXPos = transform.position.x-txtWidth;
        Vector3 fromPos;
        // If the text would start left of the parent, shift right by the overshoot. Example: x =
        // 1.0, width = 1.5, left edge = 0 gives txtXPos = -0.5 and fromPos.x = 1.5.
        if(txtXPos < worldCorners[0].x)
        {
            fromPos = new Vector3(transform.position.x + (worldCorners[0].x - txtXPos), transform.position.y, transform.position.z);
        }
        else
        {
            fromPos = transform.position;
        }
		twPos.from = fromPos;
        twPos.to = new Vector3(fromPos.x, fromPos.y + 1.5f, fromPos.z);
        // ResetToBeginning before PlayForward restarts the tween from fromPos even when this item
        // has played before.
        twPos.ResetToBeginning ();
        twPos.PlayForward();
	}

	/// <summary>
	/// Same text, layout and tween as the category overload, but the icon comes from a sprite name
	/// and the cat and type fields are not assigned here.
	/// </summary>
	public void init(string spritename, long amount_)
	{
		amount = amount_;
		
		txtAmount.text = (amount > 0 ? "+" : string.Empty) + Utils.convertNumberToStringWithCommas(amount);
		
		if(amount > 0)
		{
			txtAmount.color = greenColor;
		}
		else
		{
			txtAmount.color = redColor;
		}
		
		ResourceManager.getSprite(spritename, ref image, true, 1f, true);
		RectTransform rect = image.gameObject.GetComponent<RectTransform>();
		if(cat == 20)
		{
			ResourceManager.getSprite("order_bag", ref bgImage, true, 1f, true);
			rect.pivot = new Vector2(0.6f, 0.6f);
			rect.anchoredPosition = Vector2.zero;
			rect.localScale = new Vector3(0.5f, 0.5f, 1.0f);
		}
		else
		{
			ResourceManager.getSprite("empty", ref bgImage, false, 1f, true);
			rect.pivot = new Vector2(0.5f, 0.5f);
			rect.anchoredPosition = Vector2.zero;
			rect.localScale = Vector3.one;
		}
		
		RectTransform parentRect = transform.parent.gameObject.GetComponent<RectTransform>();
		Vector3[] worldCorners = new Vector3[4];
		parentRect.GetWorldCorners(worldCorners);
		RectTransform canvasRect = transform.parent.parent.gameObject.GetComponent<RectTransform>();
		
		float txtWidth = txtAmount.preferredWidth * canvasRect.localScale.x;
		float parentWidth = worldCorners[2].x - worldCorners[0].x;
		float parentHeight = worldCorners[1].y - worldCorners[0].y;
		float txtXPos = transform.position.x-txtWidth;
		Vector3 fromPos;
		if(txtXPos < worldCorners[0].x)
		{
			fromPos = new Vector3(transform.position.x + (worldCorners[0].x - txtXPos), transform.position.y, transform.position.z);
		}
		else
		{
			fromPos = transform.position;
		}
		twPos.from = fromPos;
		twPos.to = new Vector3(fromPos.x, fromPos.y + 1.5f, fromPos.z);
		twPos.ResetToBeginning ();
		twPos.PlayForward();
	}
	
	public void callback()
	{
		// Hides the item rather than destroying it, so it stays in the hierarchy.
		gameObject.SetActive(false);
	}
}
