/*
 * Holds the player's funds and one info panel per ride, created hidden in RideList order so that
 * panel i belongs to RideList[i]. At most one panel is open at a time; opening a panel toggles it
 * and remembers the click point. Each frame it redraws the funds, recreates the panels if the list
 * is empty, keeps the panels at the remembered point on screen and refreshes their text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class UIManager : MonoBehaviour
{

    [SerializeField]
    public GameObject InfoPanelPrefab;
    
    //The list of infopanels
    [SerializeField]
    List<GameObject> Panels;

    [SerializeField]
    private GameObject temppanel;

    private Vector3 openLoc;

    /// <summary>
    /// Starting funds; InfoPanel reads and spends them directly.
    /// </summary>
    public int funds = 500;

    public TMP_Text fundsText;

    public List<Ride> RideList;

    /// <summary>
    /// Index of the open panel, or -1 when none is open.
    /// </summary>
    private int active = -1;
    // Start is called before the first frame update
    void Start()
    {
        setuppanels();
        
    }

    private void setuppanels() {
        for (int i = 0; i < RideList.Count; i++)
        {

            temppanel = Instantiate(InfoPanelPrefab, FindObjectOfType<Canvas>().transform);
            temppanel.GetComponent<InfoPanel>().ride = RideList[i];
            Panels.Add(temppanel);
            Panels[i].SetActive(false);
        }
 
    }

    // Update is called once per frame
    void Update()
    {
        fundsText.text = funds.ToString() + " $";
        if (Panels.Count == 0) {
            setuppanels();
        }
        for (int i = 0; i < RideList.Count; i++)
        {
            Panels[i].transform.position = Camera.main.WorldToScreenPoint(openLoc + new Vector3(0, -10, 0));
            refreshAll();
        }
    }

    public void openPanel(int ridenumber, Vector3 ClickLocation) {
        // Opening another ride's panel hides the current one, and opening the same ride again
        // closes it, e.g. active 2 followed by another open of 2 leaves active at -1.
        if (active != -1 && active != ridenumber)
        {
            Panels[active].SetActive(false);
        }
        if (active == ridenumber)
        {
            Panels[active].SetActive(false);
            active = -1;
            return;
        }

        active = ridenumber;
        Panels[ridenumber].SetActive(true);
        Panels[ridenumber].GetComponent<InfoPanel>().updatePanel(RideList[ridenumber]);
        openLoc = ClickLocation;
        Panels[ridenumber].transform.position = Camera.main.WorldToScreenPoint(ClickLocation + new Vector3(0, -10, -5));
    }

    private void refreshAll()
    {
        for (int i = 0; i < Panels.Count; i++)
        {
            Panels[i].GetComponent<InfoPanel>().updatePanel(RideList[i]);
        }
    }
    public void exitGame() {
        Application.Quit();
    }
}
