/*
 * Shows a genre's picture and name picture on two Image slots, using the attribute record
 * GenreManager returns for the given GenreType.
 */
using UnityEngine;
using UnityEngine.UI;

public class GenreItem : MonoBehaviour
{
    public Image genreImage;
    public Image genreWordImage;

    public void Refresh(GenreType type)
    {
        GenreAttrConfig attr = GenreManager.instance.GetGenreAttr(type);
        // With no record, both images keep their previous sprites.
        if (attr != null)
        {
            ImageUtil.SetSprite(genreImage, attr.genreSprite);
            ImageUtil.SetSprite(genreWordImage, attr.genreNameSprite);
        }
    }
}
