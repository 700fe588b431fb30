/*
 * Loads sprite "portrait"+questID on enable when the ID is positive; ChangeAvatar only stores the
 * ID until the next enable.
 */
using UnityEngine;
using UnityEngine.UI;
public class CharacterAvatarHandler : MonoBehaviour {
    public int questID;
    public Image avatar;

    public void ChangeAvatar(int portraitID)
    {
        questID=portraitID;
    }

	void OnEnable () {
        if(questID>0)
        {
            ResourceManager.getSprite("portrait"+questID, ref avatar, true, 1f, true);
        }
	}
}
