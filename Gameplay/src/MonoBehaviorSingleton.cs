using UnityEngine;

/// <summary>
/// Scene singletons' kind, named in their messages.
/// </summary>
public class MonoBehaviorSingleton : MonoBehaviour
{
}
