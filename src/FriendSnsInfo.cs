/*
 * Unity component holding an SNSFriendInfoDetail set through LoadSnsInfo.
 */
using UnityEngine;
using Farm;

public class FriendSnsInfo : MonoBehaviour
{
    public SNSFriendInfoDetail snsInfo;

    public void LoadSnsInfo(SNSFriendInfoDetail info)
    {
        // Overwrites any earlier value; null clears it.
        snsInfo = info;
    }
}
