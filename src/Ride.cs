/*
 * Runs one ride. Visitors join a queue of fixed slots, and starting the ride moves as many as its
 * capacity allows from the queue front onto the ride; after runTime they are sent to the exit node
 * with a satisfaction bonus. Partway through each run a breakdown may fire, which panics every
 * rider and queued visitor, empties both lists and marks the ride broken until a repair counts it
 * back to working. Update shows a running or repair icon on the canvas and drives the ride's
 * animation by type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class Ride : MonoBehaviour
{
    [SerializeField]
    public int rideCapacity;
    /// <summary>
    /// List order is queue order: index i stands at queueCoords[i], and index 0 boards first.
    /// </summary>
    [SerializeField]
    List<GameObject> queueVisitors;
    [SerializeField]
    List<GameObject> runVisitors;

    [SerializeField]
    MapNode entranceNode;
    [SerializeField]
    MapNode exitNode;

    public bool isWorking = true;

    //Repairs/Events
    public float runTime;

    //Ride coordinates (for people on queue)
    [SerializeField]
    List<GameObject> queueCoords;

    public bool isRunning = false;

    //ride type for preference
    public int type;

    /// <summary>
    /// Repairs still needed; a breakdown sets this to 1, so one repair restores the ride.
    /// </summary>
    public int repairCounter = 0;

    public List<Color> originalColors;
    public GameObject workmark;
    private GameObject working;

    public Animator ani;
    public GameObject ship;
    /// <summary>
    /// Resting rotation the ship returns to whenever it stops.
    /// </summary>
    private Quaternion baseRot = new Quaternion(0,-0.17364825f,0, 0.9848078f);
    private int rotdir = 1;
    private int rotcount = 0;

    public GameObject repmark;
    private GameObject repairicon;
    //Upgrades Fields
    [SerializeField]
    private GameObject effect;
    public int speedUpgradeCounter = 0;
    public int capUpgradeCounter = 0;

	public string ridename;
    void Start()
    {
        // Colors are saved at start so a repair can put them back; the list index matches the
        // material index.
        foreach(Material m in gameObject.GetComponent<MeshRenderer>().materials)
        {
            originalColors.Add(m.color);
        }
        // Both icons are clones placed on the canvas and moved to the ride's screen point each
        // frame.
        working = Instantiate(workmark, FindObjectOfType<Canvas>().transform);
        repairicon = Instantiate(repmark, FindObjectOfType<Canvas>().transform);
    }

    // Update is called once per frame
    void Update()
    {
        if (isRunning && isWorking)
        {
            working.SetActive(true);
            working.transform.position = Camera.main.WorldToScreenPoint(gameObject.transform.position + new Vector3(0, 0, 0));
            // A type 1 ride plays its animator at double speed while running and freezes it
            // otherwise.
            if (this.type == 1)
            {
                this.ani.speed = 2;
            }
            else if (this.type == 3) { 
                ship.transform.Rotate(0, 0, 0.1f*rotdir);
                rotcount++;
                // The ship turns 0.1 degrees per frame; the first swing lasts 201 frames and later
                // ones 401, so it rocks about 20 degrees to either side of where it started.
                if (rotcount > 200)
                {
                    rotdir *= -1;
                    rotcount = -200;
                }
            }
        }
        else
        {
            working.SetActive(false);
            if (this.type == 1)
            {
                this.ani.speed = 0;
            }
            else if(this.type == 3)
            {
                // Stopping snaps the ship back to rest and restarts the swing count.
                ship.transform.rotation = baseRot;
                rotcount = 0;
            }
        }

        if (!isWorking) {
            repairicon.SetActive(true);
            repairicon.transform.position = Camera.main.WorldToScreenPoint(gameObject.transform.position + new Vector3(0, 0, 0));
        }
        else
        {
            repairicon.SetActive(false);
        }

    }

    public bool isAvailable() {
        return !(isRunning) && (isWorking);
    }

    public bool queueAvailable() {
        // The queue has room only while the ride works and holds fewer visitors than slots, e.g. 5
        // visitors in 5 slots means full.
        return (isWorking) && (queueVisitors.Count < queueCoords.Count);
    }

    public Vector3 enterQueue(GameObject visitor) {
        // Call this only when queueAvailable is true: the new visitor takes the slot whose index
        // equals the current count, so a full queue would index past the last slot.
        Vector3 coords = queueCoords[queueVisitors.Count].transform.position;
        queueVisitors.Add(visitor);
        return coords;
    }

    public void removeFromQueue(GameObject v) {
        queueVisitors.Remove(v);
        //Move all ahead of it
        foreach (GameObject visitor in queueVisitors)
        {
            // Each remaining visitor moves to the slot matching its new index, so removing index 1
            // of 4 moves indexes 2 and 3 forward.
            visitor.GetComponent<VisitorController>().targetposition = queueCoords[queueVisitors.IndexOf(visitor)].transform.position;
            visitor.GetComponent<VisitorController>().agent.SetDestination(queueCoords[queueVisitors.IndexOf(visitor)].transform.position);
        }
    }

    public void startRide()
    {

        // Boards from the front until the ride is full or the queue is empty, e.g. capacity 4 with
        // 6 queued boards 4 and leaves 2.
        while (queueVisitors.Count != 0 && rideCapacity != runVisitors.Count) { 
        
            runVisitors.Add(queueVisitors[0]);
            // The visitor is hidden 2 seconds later while its agent walks to the ride's position.
            queueVisitors[0].GetComponent<Visitor>().Hide(2);
            queueVisitors[0].GetComponent<VisitorController>().targetposition = transform.position;
            queueVisitors[0].GetComponent<VisitorController>().agent.SetDestination(transform.position);
            queueVisitors.RemoveAt(0);

        }

        // Those left behind step up to the front slots, e.g. the 2 leftovers move to slots 0 and
        // 1.
        foreach (GameObject visitor in queueVisitors)
        {
            visitor.GetComponent<VisitorController>().targetposition = queueCoords[queueVisitors.IndexOf(visitor)].transform.position;
            visitor.GetComponent<VisitorController>().agent.SetDestination(queueCoords[queueVisitors.IndexOf(visitor)].transform.position);
        }
        isRunning = true;

        // Both timers run in parallel, and a breakdown stops both through StopAllCoroutines.
        StartCoroutine(rideRun());
        StartCoroutine(eventChance());
    }

    IEnumerator eventChance()
    {

        // Fires at a random point between 25% and 75% of runTime, e.g. between 2.5 and 7.5 s for a
        // 10 s run.
        yield return new WaitForSeconds(this.runTime*Random.Range(0.25f, 0.75f));
        int total = runVisitors.Count;
        int dissatisfied = 0;
        foreach (GameObject v in runVisitors)
        {
            if (v.GetComponent<Visitor>().type != this.type)
                dissatisfied++;
        }

        // A 1% base chance plus up to 20%, scaled by the share of riders whose type differs from
        // the ride's; e.g. 2 mismatched riders out of 4 give 0.11.
        float eventChance = 0.2f*dissatisfied/total + 0.01f;

        if (UnityEngine.Random.Range(0f, 1f) < eventChance)
        {
            eventTrigger();
        }
    }

  

    IEnumerator rideRun() {
        
        yield return new WaitForSeconds(runTime);
        // Ending the run frees every rider: it targets the exit node, clears the ride flags, sets
        // exitFlag to 2, adds 40 satisfaction for a matching type or 10 otherwise, and reveals the
        // rider at once.
        if (isRunning)
        {
            foreach (GameObject v in runVisitors)
            {
                v.GetComponent<VisitorController>().targetposition = exitNode.transform.position;
                v.GetComponent<VisitorController>().agent.SetDestination(exitNode.transform.position);
                v.GetComponent<VisitorController>().targetNode = this.exitNode;
                v.GetComponent<Visitor>().inRide = false;
                v.GetComponent<Visitor>().ride = null;
                v.GetComponent<Visitor>().exitFlag = 2;
                if (v.GetComponent<Visitor>().type == this.type)
                {
                    v.GetComponent<Visitor>().SatChange(40);
                }
                else
                {
                    v.GetComponent<Visitor>().SatChange(10);
                }

                v.GetComponent<Visitor>().Reveal(1);
            }

            runVisitors.Clear();
            isRunning = false;
        }
        
    }
    //Trigger event with a chance
    public void eventTrigger()
    {
        // A ride that is already broken can't break down again.
        if (isWorking)
        {
            eventFire();
        }
    }

    public void eventFire()
    {
        // Ends this run's coroutines, so a stale run timer cannot end a run started after repair.
        StopAllCoroutines();
        effect.SetActive(true);
        // Only riders are revealed, since they were the ones hidden on boarding.
        foreach (GameObject v in runVisitors)
        {
            v.GetComponent<VisitorController>().setup();
            v.GetComponent<Visitor>().state = 1;
            v.GetComponent<Visitor>().inRide = false;
            v.GetComponent<Visitor>().ride = null;
            v.GetComponent<Visitor>().panic();
            v.GetComponent<Visitor>().Reveal(0);
        }
        foreach (GameObject v in queueVisitors)
        {
            v.GetComponent<VisitorController>().setup();
            v.GetComponent<Visitor>().state = 1;
            v.GetComponent<Visitor>().inRide = false;
            v.GetComponent<Visitor>().ride = null;
            v.GetComponent<Visitor>().panic();
        }
        repairCounter = 1;


        // Clearing both lists drops every visitor from the ride, which then reads as broken and
        // idle.
        runVisitors.Clear();
        queueVisitors.Clear();
        isWorking = false;
        isRunning = false;
    }

    public void repair() { 
        
        effect.SetActive(false);
        Debug.Log("Repairing Ride");
        // Each repair counts down; the ride works again, with its saved colors restored, only when
        // the count reaches exactly 0.
        repairCounter = repairCounter - 1;
        if (repairCounter == 0) {
            isWorking = true;
            for (int i = 0; i < originalColors.Count; i++)
            {
                gameObject.GetComponent<MeshRenderer>().materials[i].color = originalColors[i];
            }
        } 
    }


    public void updateCapacity(int change)
    {
        // Each call adds change and counts one upgrade, which raises the next price InfoPanel
        // shows.
        this.rideCapacity = this.rideCapacity + change;
        capUpgradeCounter++;
    }

    public void updateSpeed(float change)
    {
        // Speed upgrades pass a negative change, so runTime shrinks.
        this.runTime = this.runTime + change;
        speedUpgradeCounter++;
    }
}
