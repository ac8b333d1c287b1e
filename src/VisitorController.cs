/*
 * Moves one visitor each frame by the state stored in its Visitor component. It walks a graph of
 * map nodes with a NavMeshAgent, joins ride queues, and heads for Node_Exit once satisfaction is
 * low or high enough at a root node. setup must run before Update, because it caches the agent,
 * the animator and the UI objects found by name. Each frame also reads the shared satisfied and
 * dissatisfied counters, may load the game over scene, and updates the almost-game-over display. A
 * visitor who leaves adds their satisfaction to the UI manager's funds.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;


public class VisitorController : MonoBehaviour
{

    /// <summary>
    /// Holds the state, satisfaction, type and ride fields that this controller reads and writes.
    /// </summary>
    private Visitor visitor;
    public NavMeshAgent agent;
    /// <summary>
    /// Node being walked to. targetposition usually holds its position, but becomes a queue spot or
    /// the exit position.
    /// </summary>
    public MapNode targetNode;
    public Vector3 targetposition;
    /// <summary>
    /// Node left most recently, which pickTarget avoids or steps back to.
    /// </summary>
    public MapNode lastNode;
    public GameOver gameOver;
    private Animator animator;
    private int score;
    private DisSatText disSatText;
    private SatText satText;
    public AlmostGameOver almostGameOver;
    private UIManager uim;
    /// <summary>
    /// Copies of the shared counters, refreshed every frame from the text components.
    /// </summary>
    private int sat;
    private int dissat;

    public void SetGameOver()
    {
        gameOver.Setup();
    }

    private void Start()
    {
        this.setup();
    }

    /// <summary>
    /// Every lookup is by object name, and a missing object makes GetComponent on null throw.
    /// lastNode starts equal to Node_0, so an early step back in pickTarget returns Node_0 itself.
    /// </summary>
    public void setup()
    {
        this.animator = gameObject.GetComponent<Animator>();
        visitor = GetComponent<Visitor>();
        agent = GetComponent<NavMeshAgent>();
        targetNode = GameObject.Find("Node_0").GetComponent<MapNode>();
        agent.SetDestination(targetNode.transform.position);
        lastNode = targetNode;
        targetposition = targetNode.transform.position;
        uim = GameObject.Find("UIManager").GetComponent<UIManager>();
        disSatText = GameObject.Find("DisSat Text").GetComponent<DisSatText>();
        satText = GameObject.Find("Sat Text").GetComponent<SatText>();
        almostGameOver = GameObject.Find("AlmostGO").GetComponent<AlmostGameOver>();
    }


    private void Update()
    {
        // The walk animation (2) is set here, and a later check may switch to idle (0) in the same
        // frame.
        if (!MouseInteraction.isOnClick())
        {
        animator.SetInteger("state", 2);
        }
        // -1 heads for the exit, 0 and 2 wander the node graph, 1 jitters the destination, and 3
        // or any other value does nothing here.
        switch (visitor.state)
        {
            case -1:
                this.actLeave();
                break;
            case 0:
                this.actNormal();
                break;
            case 1:
                this.actPanicked();
                break;
            case 2:
                this.actNormal();
                break;
            case 3:
                this.actNot();
                break;
            default:
                break;

        }

        // Idle needs an agent speed of exactly zero.
        if (agent.velocity.magnitude == 0 && !MouseInteraction.isOnClick())
        {
            animator.SetInteger("state", 0);
        }

        // Every visitor runs these checks every frame against the same shared counts.
        dissat = disSatText.GetDisSat();
        sat = satText.GetSat();
        GameOver(dissat, sat);
        AlmostGameOverFunc(dissat, sat);
    }

    /// <summary>
    /// The first arrival near any target redirects the visitor to Node_Exit. Arriving near the exit
    /// removes the satisfaction bar, adds satisfaction to funds and destroys the visitor.
    /// </summary>
    void actLeave()
    {
        //only proceeed if visitor is close to their target node
        if (Vector3.SqrMagnitude(transform.position - targetposition) < 3.0f)
        {
            // The exit is matched by exact position, and Node_Exit is looked up by name on each
            // call.
            if (targetposition == GameObject.Find("Node_Exit").GetComponent<MapNode>().transform.position)
            {
                Destroy(visitor.satisfactionBar.gameObject);
                uim.funds = uim.funds + visitor.satisfaction;
                Destroy(gameObject);
            }
            else
            {
                this.targetposition = GameObject.Find("Node_Exit").GetComponent<MapNode>().transform.position;
                this.agent.SetDestination(targetposition);
            }
        }
    }

    /// <summary>
    /// Each frame the destination moves by up to 2 units on every axis from the current one, so it
    /// drifts at random. The panic animation (3) replaces the walk state set earlier.
    /// </summary>
    void actPanicked()
    {
        agent.SetDestination(agent.destination + new Vector3(UnityEngine.Random.Range(-2.0f, 2.0f), UnityEngine.Random.Range(-2.0f, 2.0f), UnityEngine.Random.Range(-2.0f, 2.0f)));
        animator.SetInteger("state", 3);
    }

    /// <summary>
    /// Acts only on arrival within a squared distance of 3 (about 1.73 units) of the target, and
    /// only while inRide is false.
    /// </summary>
    void actNormal()
    {
        //only proceeed if visitor is close to their target node
        if (!visitor.inRide && Vector3.SqrMagnitude(transform.position - targetposition) < 3.0f)
        {
            //if target node is root node
            if (targetNode.isRoot)
            {
                // At a root node, satisfaction of 20 or less counts a dissatisfied visitor and 100
                // or more a satisfied one. Both set state -1 and head for the exit, while 21 to 99
                // keeps wandering.
                if (visitor.satisfaction <= 20)
                {
                    disSatText.IncrementDisSat();
                    //leave
                    visitor.state = -1;
                    this.targetposition = GameObject.Find("Node_Exit").GetComponent<MapNode>().transform.position;
                    this.agent.destination = targetposition;
                }
                else if (visitor.satisfaction >= 100)
                {
                    satText.IncrementSat();
                    //leave
                    visitor.state = -1;
                    this.targetposition = GameObject.Find("Node_Exit").GetComponent<MapNode>().transform.position;
                    this.agent.destination = targetposition;
                }
            }

            //if the current target node is a ride entrance node
            if (targetNode.isEntrance)
            {
                // temprand is 0 to 99. A ride of the visitor's own type is entered above 20 (79 in
                // 100), any other ride above 60 (39 in 100), and only with satisfaction from 11 to
                // 99.
                int temprand = UnityEngine.Random.Range(0, 100);

                //matching ride
                if (targetNode.parentRide.type == visitor.type)
                {
                    if (temprand > 20 && visitor.satisfaction < 100 && visitor.satisfaction > 10)
                    {
                        //enter
                        if (targetNode.parentRide.queueAvailable())
                        {
                            animator.SetInteger("state", 0);
                            // enterQueue gives the spot to walk to. While inRide is true,
                            // actNormal does nothing, and return skips picking a new node.
                            Vector3 queuePosition = targetNode.parentRide.enterQueue(this.gameObject);
                            targetposition = queuePosition;
                            agent.SetDestination(queuePosition);
                            visitor.inRide = true;
                            visitor.ride = targetNode.parentRide;
                            return;
                        }
                        // .. or don't (if the queue is full)
                        else
                        {
                            // A full queue costs 20 satisfaction, and the visitor then walks on to
                            // another node.
                            Debug.Log("Wanted to enter. But queue is full. (-20)");
                            visitor.SatChange(-20);
                        }
                    }
                }
                else if (temprand > 60 && visitor.satisfaction < 100 && visitor.satisfaction > 10)
                {
                    //enter
                    if (targetNode.parentRide.queueAvailable())
                    {
                        animator.SetInteger("state", 0);
                        Vector3 queuePosition = targetNode.parentRide.enterQueue(this.gameObject);
                        targetposition = queuePosition;
                        agent.SetDestination(queuePosition);
                        visitor.inRide = true;
                        visitor.ride = targetNode.parentRide;
                        return;
                    }
                    // .. or don't (if the queue is full)
                    else
                    {
                        Debug.Log("Wanted to enter. But queue is full. (-20)");
                        visitor.SatChange(-20);
                    }
                }
            }

            //else keep going
            if (visitor.state != -1)
            {
                // Skipped once the visitor was sent to the exit above, so the exit destination is
                // not overwritten.
                targetNode = this.pickTarget();
                targetposition = targetNode.transform.position;
                agent.SetDestination(targetNode.transform.position);

                // exitFlag drops by one per node reached. While it is above zero, pickTarget never
                // steps back at random.
                if (visitor.exitFlag > 0)
                {
                    visitor.exitFlag--;
                }
            }
        }
    }


    void actNot()
    {
        return;
    }

    /// <summary>
    /// Loads GameOverScene when dissatisfied visitors outnumber satisfied ones and exceed 3: 4
    /// against 3 triggers it, 4 against 4 does not.
    /// </summary>
    void GameOver(int dissatisfied, int satisfied)
    {
        if (dissatisfied > satisfied && dissatisfied > 3)
        {
            Debug.Log("GAMEOVER");
            SceneManager.LoadScene("GameOverScene");
        }
    }

    /// <summary>
    /// Acts only above 30 satisfied visitors. A lead of satisfied over dissatisfied of 11-15 calls
    /// AlmostGameOver3, 6-10 calls AlmostGameOver2 and 1-5 calls AlmostGameOver1; any other lead
    /// clears it. For example, 35 against 28 is a lead of 7.
    /// </summary>
    void AlmostGameOverFunc(int dissatisfied, int satisfied)
    {
        if (satisfied > 30)
        {
            if (satisfied - dissatisfied > 10 && satisfied - dissatisfied <= 15)
            {
                almostGameOver.AlmostGameOver3();
            }
            else if (satisfied - dissatisfied > 5 && satisfied - dissatisfied <= 10)
            {
                almostGameOver.AlmostGameOver2();
            }
            else if (satisfied - dissatisfied > 0 && satisfied - dissatisfied <= 5)
            {
                almostGameOver.AlmostGameOver1();
            }
            else
            {
                almostGameOver.AlmostGameOverNone();
            }
        }
    }

    /// <summary>
    /// One pick in ten steps back to lastNode (Random.Range(1, 11) gives 1 to 10), unless exitFlag
    /// is set. Otherwise it picks a random neighbour other than lastNode; a dead end turns back.
    /// </summary>
    private MapNode pickTarget()
    {
        if (Random.Range(1, 11) == 10 && visitor.exitFlag == 0)
        {
            // A step back swaps the two: the old lastNode becomes the target and the current
            // target becomes lastNode.
            MapNode returnnode = lastNode;
            lastNode = targetNode;
            return returnnode;
        }

        else
        {
            MapNode returnnode = targetNode.adjNodes[Random.Range(0, targetNode.adjNodes.Count)];
            // The draw is repeated only with two or more neighbours, so a node with a single
            // neighbour sends the visitor back.
            while (returnnode == lastNode && targetNode.adjNodes.Count > 1)
            {
                returnnode = targetNode.adjNodes[Random.Range(0, targetNode.adjNodes.Count)];
            }

            lastNode = targetNode;
            return returnnode;
        }
    }
}
