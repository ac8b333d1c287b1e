/*
 * Counts unhappy visitors and redraws the count on a label every frame; other code raises it with
 * IncrementDisSat and reads it with GetDisSat.
 */
using UnityEngine;
using TMPro;

public class DisSatText : MonoBehaviour
{
    public TMP_Text dissatisfiedText;
    public int dissatisfied = 0;


// Update is called once per frame
void Update()
    {
        dissatisfiedText.SetText("Unhappy Visitors " + dissatisfied.ToString());
    }

    public void IncrementDisSat()
    {
        dissatisfied += 1;
    }

    public int GetDisSat()
    {
        return dissatisfied;
    }
}
