/*
 * Declares four enums used by menu transitions. They cover camera moves between the role, team,
 * level, upgrade and member views, dialog slide-in and slide-out directions, stage states, and an
 * open and closed pair.
 */
using System;
using UnityEngine;


public enum CameraAnimType
{
    none = 0,
    roleToTeam = 1,
    teamToRole = 2,
    levelToTeam = 3,
    roleToUpgrade = 4,
    upgradeToRole = 5,
    teamToMember = 6,
    memberToTeam = 7,
    memberToUpgrade = 8,
    upgradeToMember = 9
}

[Serializable]
public enum DialogShowAniType
{
    None = 0,
    DownMoveIn,
    UpMoveIn,
    LeftMoveIn,
    RightMoveIn,
    DownMoveOut,
    UpMoveOut,
    LeftMoveOut,
    RightMoveOut
}
public enum StageState
{
    stageDownUp = 1,
    stageDown = 2,
    stageUp = 3,
    teamStageDownUp = 4,
    stageUpSpan = 5,
    stageUpSpanTeach = 6,
    none = 10
}
public enum GaiziState
{
    gaiziOpen = 0,
    gaiziClose = 1
}
