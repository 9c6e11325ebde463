using UnityEngine;

/// <summary>
/// 挂在对象上的单例，就是TSingleton：Instance取场景中已有的对象，没有时创建一个跨场景保留的对象
/// </summary>
public class USingletonMono<T> : TSingleton<T> where T : MonoBehaviour
{
}
