/*
 * Sprite names used to display one genre, keyed by its GenreType.
 */
using System;
using UnityEngine;

[Serializable]
public class GenreAttrConfig
{
    public GenreType genreType;
    public string genreSprite;
    public string genreNameSprite;
    public string genreHeadIconSprite;
}
