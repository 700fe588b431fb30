/*
 * Shows the seed panel's result list. ShowResult turns the result scroll view on or off. When
 * turning it on, it also sets the title and starts AddItemToResult. That coroutine clears the view
 * and adds one result item per seed ID, resizing the scroll area after each one.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.UI;

public class FS_ChooseSeedBotHandler : MonoBehaviour
{
    [Header("Scroll View Result")]
	public ScrollViewController scrollResult;
	public GameObject pf_ResultItem;

	public Text txtTitle;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public IEnumerator AddItemToResult(List<int> listResult)
	{
        scrollResult.reset(false);
        if (listResult != null)
		{
            for (int i = 0; i < listResult.Count; i++)
			{
				GameObject resultItem = Instantiate(pf_ResultItem, Vector3.zero, Quaternion.identity) as GameObject;
				FS_ResultItemScript comp = resultItem.GetComponent<FS_ResultItemScript>();
				comp.Init(listResult[i]);

                scrollResult.addChild(resultItem, true);
                scrollResult.updateSizeOfScrollRectDependOnChildCount(false, 0);
				// Waiting a frame after each item makes them appear one by one. A null list leaves
				// the view empty after the reset.
				yield return new WaitForEndOfFrame();
			}
		}
	}

	public void ShowResult(bool flag, List<int> listResultSeed)
	{
		scrollResult.gameObject.SetActive(flag);

		if (flag)
		{
			txtTitle.text = ResourceManager.getText("nursery_seed_bot_container_title_result", Languages.Package.INGAME);
			StartCoroutine(AddItemToResult(listResultSeed));
		}
    }
}
