/*
 * Counts happy visitors and redraws the count on a label every frame; other code raises it with
 * IncrementSat and reads it with GetSat.
 */
using UnityEngine;
using TMPro;

public class SatText : MonoBehaviour
{
    public TMP_Text satisfiedText;
    public int satisfied = 0;
    
    // Update is called once per frame
    void Update()
    {
        satisfiedText.SetText("Happy Visitors " + satisfied.ToString());
    }

    public void IncrementSat() { 
    
        satisfied += 1;
    }

    public int GetSat() {

        return satisfied;
    }
}
