/*
 * Declares a serializable enum of four dialog type values, numbered 0 to 3.
 */
using System;
using UnityEngine;

[Serializable]
public enum DialogType
{
    头顶小对话,
    头顶长条对话,
    下方左对话,
    下方右对话
}
