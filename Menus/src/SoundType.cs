/*
 * Declares an enum of two sound values, numbered 0 and 1.
 */
using UnityEngine;

public enum SoundType
{
    Boss名字 = 0,
    Boss名字底 = 1
}
