/*
 * Stores the index passed to init in a public field.
 */
using UnityEngine;

public class InviteItemClick : MonoBehaviour
{
    public int index;
    public void init(int _index)
    {
        index = _index;

    }
}
