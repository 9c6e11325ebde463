/*
 * Plays a role's voice lines through USoundManager. The static roleNomalSpeakAudio holds the last
 * line started by any UIRoleAudio, which lets breakPre stop a line started by another instance.
 * OnDisable stops this component's normal and armour lines, but not its team line.
 */
using UnityEngine;

public class UIRoleAudio : MonoBehaviour
{
    ///<summary>角色普通台词语音</summary>
    public string roleSpeakAudio;
    ///<summary>角色穿甲台词语音</summary>
    public string roleArmourSpeakAudio;
    ///<summary>角色队伍台词语音</summary>
    public string roleTeamSpeakAudio;

    ///<summary>播放的那个英雄的台词</summary>
    public static string roleNomalSpeakAudio;

    void OnDisable()
    {
        if (USoundManager.IsPlaying(roleSpeakAudio))
        {
            USoundManager.Stop(roleSpeakAudio);
        }
        if (USoundManager.IsPlaying(roleArmourSpeakAudio))
        {
            USoundManager.Stop(roleArmourSpeakAudio);
        }
    }

    public void PlayRoleSpeakAudio(bool armour, bool breakPre, bool playPre)
    {
        string audioName = armour ? roleArmourSpeakAudio : roleSpeakAudio;
        PlayRoleAudio(audioName, breakPre, playPre);
    }

    public void PlayRoleTeamSpeakAudio(bool breakPre, bool playPre)
    {
        PlayRoleAudio(roleTeamSpeakAudio, breakPre, playPre);
    }

    /// <summary>
    /// 播放角色语音
    /// </summary>
    /// <param name="audioName">语音名</param>
    /// <param name="breakPre">是否打断上一个音效</param>
    /// <param name="playPre">是否低优先级不打断上一个音效</param>
    public void PlayRoleAudio(string audioName, bool breakPre, bool playPre)
    {
        // With playPre set, a clip that is already playing is left alone and not started again.
        if (playPre && USoundManager.IsPlaying(audioName))
        {
            return;
        }
        // breakPre stops the same clip and the most recent line from any instance before the new
        // one starts. Without it, the new line plays on top.
        if (breakPre)
        {
            if (USoundManager.IsPlaying(audioName))
            {
                USoundManager.Stop(audioName);
            }
            if (USoundManager.IsPlaying(roleNomalSpeakAudio))
            {
                USoundManager.Stop(roleNomalSpeakAudio);
            }
        }
        // Recorded before playing so a later breakPre call can stop this line.
        roleNomalSpeakAudio = audioName;
        USoundManager.Play(audioName);
    }

    
}
