/*
 * Scrolls a horizontal grid's content with a DOTween move so the cell at the given index sits near
 * the viewport centre, clamped to the content's scroll range.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ScrollViewContentController : MonoBehaviour
{
    public GridLayoutGroup parentLayoutGroup;
    public RectTransform parentContentTF;
    public RectTransform viewPortTF;
    public float moveSpeed = 0.5f;

    public void SelectIndex(int index)
    {
        // E.g. cellSize 100, spacing 10, index 2, viewport 300 gives -200 - 20 - 50 - 10 + 150 =
        // -130. The result is clamped between -(content width - viewport width) and 0.
        var pos =  -parentLayoutGroup.cellSize.x * index - parentLayoutGroup.spacing.x * index - parentLayoutGroup.cellSize.x / 2 - parentLayoutGroup.spacing.x + viewPortTF.rect.width / 2;
        if (pos > 0) 
        {
            pos = 0;
        }
        else if(pos < -(parentContentTF.rect.width - viewPortTF.rect.width)) 
        {
            pos = -(parentContentTF.rect.width - viewPortTF.rect.width);
        }

        parentContentTF
                    .DOLocalMove(new Vector3(pos, parentContentTF.localPosition.y, parentContentTF.localPosition.z),
                        moveSpeed);
    }
}
