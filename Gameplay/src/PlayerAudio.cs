using UnityEngine;

/// <summary>
/// Sound names a player plays on its moments (PlayerBase plays the non-empty ones).
/// </summary>
public class PlayerAudio : MonoBehaviour
{
    public string comeAudio = "";
    public string dodgeAudio = "";
    public string hurtAudio = "";
    public string deadAudio = "";
    public string smallDeadAudio = "";
    public string reliveAudio = "";
    public string skillAuido = "";
    public string specialAttackAudio = "";
    public string combineAudio = "";
    public string winAudio = "";
}
