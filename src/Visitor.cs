/*
 * Holds one visitor's state, satisfaction and ride membership, and shows a satisfaction bar and a
 * panic mark on the canvas around the walking agent. Panic drops satisfaction to 0 and speeds the
 * agent up. Ten seconds later a visitor that is still panicking cools down and slows back, and if
 * its satisfaction is still 0 it heads for the node named Node_0. Cooldown returns the visitor to
 * free after 20 seconds, and Hide and Reveal toggle the mesh and bar after a delay.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;


public class Visitor : MonoBehaviour
{

    public bool inRide = false;
    public Ride ride;
    public VisitorController controller;
    //State definitions
    public int state = 0; //0 = free 1 = unsatisfied, 2 Cooldown
    //Type definition
    [SerializeField]
    public int type;
    //satisfaction number
    public int satisfaction;
    public int maxSatisfaction = 100;

    public SatisfactionBar satisfactionBar;

    public int exitFlag; //0 do nothing 1 despawn 2 spawn to cooldown

    public GameObject mark;
    private GameObject exmark;

    private DisSatText disSatText;

    private MeshRenderer meshRend;

   

    void Start()
    {
        // Every visitor starts half satisfied; the max is set on the referenced bar, which is then
        // cloned onto the canvas and given the current value of 50.
        satisfaction = 50;
        satisfactionBar.SetMaxSat(maxSatisfaction);
        
        satisfactionBar = Instantiate(satisfactionBar, FindObjectOfType<Canvas>().transform);
        satisfactionBar.SetSat(satisfaction);

        controller = gameObject.GetComponent<VisitorController>();

        meshRend = gameObject.GetComponent<MeshRenderer>();
       
        exmark = Instantiate(mark, FindObjectOfType<Canvas>().transform);

        disSatText = GameObject.Find("DisSat Text").GetComponent<DisSatText>();
       
    }

    private void Update()
    {
        if (state == 1 )
        {
            exmark.SetActive(true);

            // The mark floats 4 units above the agent, and the bar sits 1 unit below it.
            exmark.transform.position = Camera.main.WorldToScreenPoint(controller.agent.transform.position + new Vector3(0, 4, 0));
        }
        else {
            exmark.SetActive(false);
        }

        satisfactionBar.transform.position= Camera.main.WorldToScreenPoint(controller.agent.transform.position + new Vector3(0, -1, 0));

    }

    public void panic()
    {
        StartCoroutine(panicTime());
        // Speed rises by half, and whichever path ends the panic, the click handler or panicTime,
        // divides by 1.5 to undo it.
        controller.agent.speed = controller.agent.speed * 1.5f;
    }

    //starts the cooldown period
    IEnumerator panicTime()
    {
        // Takes off 100, which the clamp in SatChange turns into 0 from any value.
        SatChange(-100);
        yield return new WaitForSeconds(10);
        // Skipped if a click calmed the visitor during the 10 seconds, since that sets state 2 and
        // handles its own slowdown and cooldown.
        if (state == 1) { 
        //Enter despawn or cooldown for function
            state = 2;
            StartCoroutine(Cooldown());
            //Remove speed boost
            controller.agent.speed = controller.agent.speed / 1.5f;

           controller.setup();
            if (satisfaction <= 0) { 
                controller.targetNode = GameObject.Find("Node_0").GetComponent<MapNode>();
                controller.targetposition = controller.targetNode.transform.position;
                controller.agent.SetDestination(controller.targetNode.transform.position);
            }
        }
    }

    public void Hide(float delay)
    {
        StartCoroutine(waitHide(delay));
    }

    public void Reveal(float delay)
    {
        StartCoroutine(waitReveal(delay));
    }

    IEnumerator waitHide(float delay) { 
        yield return new WaitForSeconds(delay);
        // Panicking or cooling-down visitors stay visible; visitors in any other state are hidden.
        if (state != 1 && state != 2) {
            meshRend.enabled = false;


            var images = satisfactionBar.gameObject.GetComponentsInChildren<CanvasRenderer>();
            foreach (var image in images)
            {
                image.SetAlpha(0);
            }
        }

    }

    IEnumerator waitReveal(float delay)
    {
        yield return new WaitForSeconds(delay);
        var images = satisfactionBar.gameObject.GetComponentsInChildren<CanvasRenderer>();


        foreach (var image in images)
        {
            image.SetAlpha(1);
        }

        meshRend.enabled = true;
    }


    public void startCooldown() {
        StartCoroutine(Cooldown());
    }

    IEnumerator Cooldown()
    {
        //20 second cooldown
        yield return new WaitForSeconds(20);
        // State -1 is left alone, and any other state becomes free after 20 seconds.
        if (state != -1)
        {
            state = 0;
        }
     }

    /// <summary>
    /// Satisfaction is kept between 0 and maxSatisfaction after each change.
    /// </summary>
    public void SatChange(int change)
    {
        // E.g. 90 plus 40 gives 130, which is held to 100; the bar is redrawn after clamping.
        satisfaction += change;
        if (satisfaction > maxSatisfaction)
        {
            satisfaction = maxSatisfaction;
        }
        if (satisfaction < 0)
        {
            satisfaction = 0;
        }
        satisfactionBar.SetSat(satisfaction);
    }
}
