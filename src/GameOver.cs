/*
 * Restarts play by loading the Level Design scene whenever Setup is called.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class GameOver : MonoBehaviour
{

    public TMP_Text scoreText;

    public GameObject background;

    public void Setup()
    {
        SceneManager.LoadScene("Level Design");

    }
}
