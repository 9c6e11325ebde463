/*
 * Declares a serializable enum of five genre values, numbered 0 to 4.
 */
using System;
using UnityEngine;
[Serializable]
public enum GenreType
{
    攻击,
    辅助,
    防御,
    机甲,
    闪避
}
