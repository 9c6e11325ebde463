/*
 * Shared lookup of genre display settings configured in genreAttrList; the instance is set in
 * Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class GenreManager : MonoBehaviour
{


    private static GenreManager _instance;
    public static GenreManager instance
    {
        get
        {
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public List<GenreAttrConfig> genreAttrList;
    /// <summary>
    /// Returns the first entry with the matching type, or null when none has it.
    /// </summary>
    public GenreAttrConfig GetGenreAttr(GenreType type)
    {
        int count = genreAttrList.Count;
        for (int i = 0; i < count; i++)
        {
            if(type == genreAttrList[i].genreType)
            {
                return genreAttrList[i];
            }
        }
        return null;
    }
}
