/*
 * Displays one required item of an order. It shows the item's sprite, an owned-versus-required
 * count coloured by whether the requirement is met, a done check, and one of three fixed
 * horizontal positions. Init fills it from a message item, taking the required amount from the
 * message and the owned amount from UserData.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class CatSkillOrderItem : MonoBehaviour {

	public Image img;
	public Image imgInside;
	public Text txtAmount;
	public GameObject checkDone;

	Vector2 LEFT_ANCHOR = new Vector2(-235,0);
	Vector2 CENTER_ANCHOR = new Vector2(0,0);
	Vector2 RIGHT_ANCHOR = new Vector2(125,0);

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void SetImage(int cat, int type)
	{
		// Category 20 is drawn as a bag sprite, with the item's own sprite shown inside it.
		if (cat == 20) {
			ResourceManager.getSprite ("order_bag", ref img,false,1,true);
			ResourceManager.getSprite (cat, type, ref imgInside, false, 1);
			imgInside.gameObject.SetActive (true);
		} else {
			ResourceManager.getSprite (cat, type, ref img, false, 1);
			imgInside.gameObject.SetActive (false);
		}
	}

	public void Init(Farm.MsgItem item)
	{
		SetImage (item.Category, item.Type);
		SetAmount ((int)item.Amount, (int)UserData.instance.getItemCount (item.Category, item.Type));
	}

	public void SetAmount(int require,int complete)
	{
		if (complete >= require) {
			// For example, require 3 and complete 5 gives a green "5/3" with the check shown,
			// while complete 2 gives a red "2/3".
			txtAmount.text = "<color=#00FF00>" + complete + "</color>/" + require;
			checkDone.SetActive (true);
		} else {
			txtAmount.text = "<color=#FF0000>" + complete + "</color>/" + require;
			checkDone.SetActive (false);
		}

	}

	public void SetPosition(CatSkillOrderItemAPostion position)
	{
		switch (position) {
		case CatSkillOrderItemAPostion.LEFT:
			this.gameObject.GetComponent<RectTransform> ().anchoredPosition = LEFT_ANCHOR;
			break;
		case CatSkillOrderItemAPostion.RIGHT:
			this.gameObject.GetComponent<RectTransform> ().anchoredPosition = RIGHT_ANCHOR;
			break;
		case CatSkillOrderItemAPostion.CENTER:
			this.gameObject.GetComponent<RectTransform> ().anchoredPosition = CENTER_ANCHOR;
			break;
		default:
			break;
		}
	}

    public enum CatSkillOrderItemAPostion
	{
		LEFT, 
		RIGHT, 
		CENTER
	}
		
}
