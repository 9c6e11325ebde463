/*
 * Shows a damage number that follows a target. RefreshHurtValue stores the hit data, Refresh picks
 * and fills one of three text meshes, and Update keeps the number at the target plus an offset.
 * OnDisable hides all three meshes.
 */
using UnityEngine;


public class HurtValue : MonoBehaviour
{
    public float scaleTime;


    private Transform target;
    private float damage;
    private Vector3 hurtNumPos;

    public TextMesh textSmall;
    public TextMesh textBig;
    public TextMesh textPlayer;


    public bool isMonster = false;

    private bool isCritical = false; 
    private bool isPlayer = false;



    public int vibrato = 10;
    public float elasticity = 1;
    public void RefreshHurtValue(Transform tra, float damage, bool isCritical, bool isPlayer,Vector3 hurtNumPos)
    {
        target = tra;
        this.damage = damage;
        this.hurtNumPos = hurtNumPos;
        this.isCritical =isCritical;
        this.isPlayer = isPlayer;
        // Non-player damage is shown tripled and truncated, so 4.9 becomes 14.7 and displays as
        // 14.
        if (!isPlayer)
            this.damage = this.damage * 3f;

        Refresh();
    }

    private void Refresh()
    {
        TextMesh text = null;

        // Only textPlayer is switched off here; textBig and textSmall rely on OnDisable to be
        // hidden between uses.
        textPlayer.gameObject.SetActive(isPlayer);
        if (isPlayer)
        {
            text = textPlayer;
            
        }
        else
        {
            if (isCritical)
            {
                text = textBig;

            }
            else
            {
                text = textSmall;
            }
        }
            text.gameObject.SetActive(true);
            text.text = "" + (int)damage;
    }

    void Update()
    {
        // Without a target, the number stays where it was last placed.
        if (target!=null)
        transform.position = target.position + hurtNumPos;

    }

    public void OnDisable()
    {

        textBig.gameObject.SetActive(false);
        textSmall.gameObject.SetActive(false);
        textPlayer.gameObject.SetActive(false);
    }


}
