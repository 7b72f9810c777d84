/*
 * Offers one method that loads the scene at build index 1.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class MusicTipInfo : MonoBehaviour
{
    public void ToGameMap()
    {
        SceneManager.LoadScene(1);
    }
}
