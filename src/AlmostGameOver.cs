/*
 * Sets one warning label to one of three fixed messages about the park failing, or clears it; the
 * caller picks the message by calling the matching method.
 */
using UnityEngine;
using TMPro;

public class AlmostGameOver : MonoBehaviour
{

    public TMP_Text gameOverText;

    public void AlmostGameOver1() { 
    
        gameOverText.SetText("AAAAAH! Your park is gonna fail!");
    }
    public void AlmostGameOver2()
    {

        gameOverText.SetText("Hurry Up! You are loosing it");
    }
    public void AlmostGameOver3()
    {

        gameOverText.SetText("Be Careful!! More people needs to be satisfied");
    }
    public void AlmostGameOverNone()
    {

        // Empty text removes the warning but leaves the label in place.
        gameOverText.SetText("");
    }
}
