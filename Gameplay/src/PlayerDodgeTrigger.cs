/*
 * Forwards a dodge to the parent PlayerBase only while it auto-attacks, and blocks repeats until
 * the cooldown returned by Dodge elapses.
 */
using UnityEngine;
public class PlayerDodgeTrigger : MonoBehaviour
{
    float dodgeCd = 0;
    bool isDodge = false;
    public PlayerBase player;
    public void OnDodge()
    {
        if ( player == null )
            player = transform.parent.GetComponent<PlayerBase>();

        if ( player == null )
            return;

        if ( !player.isAutoAttack ) return;

        if ( ! isDodge )
        {
            // Dodge fills dodgeCd by ref, and the value is then used as the BackgroundWorker delay
            // that clears isDodge.
            player.Dodge( ref dodgeCd );
            TSingleton<BackgroundWorker>.Instance.Play( dodgeCd ,delegate() {
                isDodge = false;
            } );
            isDodge = true;
        }
    }
    
}
