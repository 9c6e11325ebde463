/*
 * A MonoBehaviour whose Awake does nothing, so it adds no behaviour.
 */
using UnityEngine;

internal class BulletManager : MonoBehaviour
{




    private void Awake()
    {
    }
}
