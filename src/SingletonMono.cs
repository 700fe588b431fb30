using UnityEngine;

// base of the scene singletons: each keeps its own static instance, set in its Awake
public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
}
