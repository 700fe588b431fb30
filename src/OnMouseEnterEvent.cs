using UnityEngine;

// A point dropped in the pet's room (DogPointDropAnim names it "exp_N", "heart_N", "engine_N" or "category_type_N"):
// once it has lain timeWait seconds, moving the pointer over it collects it into the pet's bars.
public class OnMouseEnterEvent : MonoBehaviour
{
	public float timeWait;

	private float spawnTime;
	private bool collected;

	void OnEnable()
	{
		spawnTime = Time.time;
		collected = false;
	}

	void OnMouseEnter()
	{
		if (collected || Time.time - spawnTime < timeWait || DogPlayHouseHandler.instance == null)
		{
			return;
		}
		collected = true;
		string[] parts = name.Split('_');
		int amount;
		if (!int.TryParse(parts[parts.Length - 1], out amount))
		{
			amount = 1;
		}
		DogPlayHouseHandler house = DogPlayHouseHandler.instance;
		if (parts[0] == "exp")
		{
			house.PrepareUpdateValueExp();
			house.UpdateValueExp(amount);
		}
		else if (parts[0] == "heart")
		{
			house.UpdateValueHeart(amount);
		}
		else if (parts[0] == "engine")
		{
			house.UpdateValueEngine();
		}
		else if (parts[0] == ((int)Farm.ItemCategory.USER_EXP).ToString())
		{
			house.UpdateValueUserExp(amount);
		}
		gameObject.SetActive(false);
	}
}
