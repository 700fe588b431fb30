/*
 * Unity component that shows or hides a hidden cheat panel when a ten-value input sequence is
 * entered, and offers handlers that send named cheat commands through
 * UserData.instance.send_cheat. CheatSequenceInput advances through correctSequence on each
 * matching value and resets on any mismatch. A full match toggles cheatContainer only when
 * UserData.s_bHaveCheat is set. Most handlers only forward a command string and a number. The
 * daily reset also reloads the day locally, and the profile reset touches only local PlayerPrefs.
 */
using UnityEngine;

public class CheatControl : MonoBehaviour
{
    private const int CHEAT_DEBUG_TARGET = 5;

    public GameObject[] listBtnCheat;                   //CheatButton 목록
    public GameObject cheatContainer;

	int[] correctSequence = new int[]{1, 2, 3, 4, 4, 3, 2, 1, 3, 2};
	int correctInputCount = 0;               		// 정답을 몇 개 입력했는지 카운트
	int currentSeqIndex = 0;                 		// 현재 체크하고 있는 입력 순서 인덱스

	// 시퀀스 : 좌 상 우 하 
	public void CheatSequenceInput(int value)
	{
		// A wrong value resets progress and is not counted as a new start, so after 1, 2 an input
		// of 1 leaves the index at 0, not 1.
		if (correctSequence[currentSeqIndex] == value)
		{
			++correctInputCount;
			++currentSeqIndex;
			if (correctInputCount == correctSequence.Length)
			{
				//시퀀스 시동 on / off 
				if(UserData.s_bHaveCheat)
                {
                    // Toggling means the same sequence both opens and closes the panel.
                    cheatContainer.SetActive(!cheatContainer.activeSelf);
                }

                 // The counters reset whether or not the panel toggled, so the sequence can be
                 // entered again.
                 correctInputCount = 0;
				 currentSeqIndex = 0;
			}
			else if (currentSeqIndex >= correctSequence.Length) 
			{
				correctInputCount = 0;
				currentSeqIndex = 0;
			}
			
		}
		else 
		{
			correctInputCount = 0;
			currentSeqIndex = 0;
		}
	}

	//temcoin증정 
	public void cheatTem()
	{
		UserData.instance.send_cheat("+tem" , 0 );
	}

	//레벨 50 
	public void cheatLevel()
	{
		// The same "+level" command is sent with 50 here, 1 in cheatExp and 10 in cheatBigExp.
		UserData.instance.send_cheat("+level" , 50 );
	}

	//애완견 배고픈 상태 
	public void cheatDogHungry()
	{
		UserData.instance.send_cheat("pet_hungry" , 0 );
	}

	//골드 
	public void cheatGold()
	{
		UserData.instance.send_cheat("+gold" , 0 );
	}

	//다이야 
	public void cheatDiamond()
	{
		UserData.instance.send_cheat("+diamond" , 0 );
	}

	// exp 
	public void cheatExp()
	{
		UserData.instance.send_cheat("+level" , 1);
	}

	// big exp 
	public void cheatBigExp()
	{
		UserData.instance.send_cheat("+level" , 10);
	}
    
	/// <summary>
    /// SNS 매핑 삭제
    /// </summary>
	public void clearSNSMapping()
	{
		UserData.instance.clearSnSMapping();
	}

	public void cheatDailyReset()
	{
		UserData.instance.send_cheat("resetdaily", 0);
		// The local reload runs after the reset command is sent.
		UserData.instance.NewDayReload();
	}

	public void cheatItem()
	{
		UserData.instance.send_cheat("+item" , 0 );
	}

	public void cheatPot()
	{
		UserData.instance.send_cheat("+pot" , 0 );
	}

	//강아지 구출 
	public void cheatRescuePet()
	{
		UserData.instance.send_cheat("addPet" , 0 );
	}

	// 초기화
	public void cheatRESETPROFILE(){
		// This only deletes every PlayerPrefs key on this device and sends nothing.
		PlayerPrefs.DeleteAll();
	}

    //작물 모두 숙성
    public void cheatRIPPEN()
    {
        UserData.instance.send_cheat("instant_ripen", 0);
    }
    public void cheatPromotion(int id)
    {
        // The id is joined after a space, so id 3 sends "promotion_shop 3".
        UserData.instance.send_cheat("promotion_shop "+id, 0);
    }

    public void cheatPlant()
    {
        UserData.instance.send_cheat("add_plant_product", 0);
    }

    public void cheatHeart()
    {
        UserData.instance.send_cheat("pet_heart", 0);
    }
}
