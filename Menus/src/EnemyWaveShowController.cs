/*
 * Shows the enemy wave banner. Init hides both the numbered-wave and last-wave objects.
 * RefreshEnemyWave activates this object and the last-wave banner when beLastWave is true, and
 * otherwise changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnemyWaveShowController : MonoBehaviour
{
    public GameObject enemyWave;
    public ShowDrawNum enemyWaveNum;
    public GameObject enemyLastWave;

    public void Init()
    {
        enemyWave.SetActive(false);
        enemyLastWave.SetActive(false);
    }

	public void RefreshEnemyWave(int wave,bool beLastWave)
    {
        if (beLastWave)
        {
            if (!gameObject.activeSelf) gameObject.SetActive(true);
            if (beLastWave)
            {
                enemyLastWave.SetActive(true);
            }
            else
            {
                enemyWave.SetActive(true);
                enemyWaveNum.Show(wave, true);
            }
        }
	}
}
