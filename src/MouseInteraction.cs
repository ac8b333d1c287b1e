/*
 * Handles player input once enterGame has been called: a left click starts an idle, working ride
 * or picks up a visitor, dragging moves that visitor over the ground, a right click toggles a
 * ride's info panel, and R over a broken ride repairs it. A picked visitor leaves any ride queue
 * and is calmed if it is panicking. While it is dragged, it is routed each frame to the map node
 * nearest its new position, found through GameUtility. A static flag tells other code whether
 * something is being dragged.
 */
using System.Collections.Generic;
using UnityEngine;

public class MouseInteraction : MonoBehaviour
{
    private GameObject selectedObject;

    [SerializeField]
    public List<GameObject> visitors;
    private Vector3 offset;
    private Animator _animator;

    public bool inGame = false;
    public UIManager ui;

    public GameUtility gUtility;

    //Flags to correct placement when lifting up.
    private static bool isFloating = false;
    int savedState;
    void Update()
    {
        if (inGame)
        {
            clickAndDragEvent();
            rightClickEvent();
            RideEvent();
        }
    }

    public void enterGame() {
        inGame = true;
    }

    private void clickAndDragEvent()
    {
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                var closest = hit.collider.gameObject;
                Debug.Log(closest);
                //starting a ride also takes care of liberating and loading people.

                //Starting a ride
                if (closest.GetComponent<Ride>() != null)
                {
                    Ride r = closest.GetComponent<Ride>();
                    // A running or broken ride ends the click here, and this return also skips the
                    // release and drag checks for this frame.
                    if (!r.isRunning && r.isWorking)
                    {
                        r.startRide();
                    }
                    else {
                        return;
                    }
                }


                // Only VisitorController is tested, but Visitor is read next without a check, so
                // visitor objects need both.
                if (closest.GetComponent<VisitorController>() != null)
                {
                    //If someone is panicking, liberate it.
                    if (closest.GetComponent<Visitor>().state == 1)
                    {
                        // Calming a panicking visitor puts it into cooldown, adds 25 satisfaction
                        // and sends it to the nearest node; dividing the speed by 1.5 undoes the
                        // panic boost.
                        closest.GetComponent<Visitor>().state = 2;
                        closest.GetComponent<Visitor>().startCooldown();
                        closest.GetComponent<Visitor>().SatChange(25);

                        closest.GetComponent<VisitorController>().targetNode = gUtility.findNearestNode(closest.transform.position);
                        closest.GetComponent<VisitorController>().agent.SetDestination(closest.GetComponent<VisitorController>().targetNode.transform.position);
                        closest.GetComponent<VisitorController>().lastNode = closest.GetComponent<VisitorController>().targetNode;
                        closest.GetComponent<VisitorController>().agent.speed = closest.GetComponent<VisitorController>().agent.speed / 1.5f;

                    }
                    // Picking a visitor out of a queue removes it and closes the gap for those
                    // behind it.
                    if (closest.GetComponent<Visitor>().inRide)
                    {
                        closest.GetComponent<Visitor>().ride.removeFromQueue(closest);
                        closest.GetComponent<Visitor>().ride = null;
                        closest.GetComponent<Visitor>().inRide = false;
                    }
                    selectedObject = closest;
                    _animator = selectedObject.GetComponent<Animator>();
                    // The horizontal offset keeps the grabbed point under the cursor instead of
                    // snapping the visitor's centre to it.
                    offset = selectedObject.transform.position - hit.point;
                    offset.y = 0f;
                }

            }
        }

        // Releasing ends the drag and clears the floating flag, whether or not anything was
        // picked.
        if (Input.GetMouseButtonUp(0))
        {

            isFloating = false;
            selectedObject = null;
        }

        // This also runs on the press frame, since GetMouseButton is true then as well, so the
        // visitor moves as soon as it is grabbed.
        if (selectedObject != null && Input.GetMouseButton(0))
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                isFloating = true;
                Vector3 temp = hit.point + offset;
                // Keeping the visitor's own height makes it slide over the ground rather than drop
                // to the hit point.
                temp.y = selectedObject.transform.position.y;
                selectedObject.transform.position = temp;
                _animator.SetInteger("state", 1);
                //Check what node it is the closest to
                MapNode closestNode = gUtility.findNearestNode(selectedObject.transform.position);
                selectedObject.GetComponent<VisitorController>().targetNode = closestNode;
                selectedObject.GetComponent<VisitorController>().agent.SetDestination(closestNode.transform.position);
                selectedObject.GetComponent<VisitorController>().targetposition = closestNode.transform.position;
                selectedObject.GetComponent<VisitorController>().lastNode = GameObject.Find("Node_0").GetComponent<MapNode>();
            }
        }
    }

    private void RideEvent() {
        RaycastHit hit;
        if (Input.GetKeyDown(KeyCode.R))
        {
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                var closest = hit.collider.gameObject;
                Debug.Log(closest);

                if (closest.GetComponent<Ride>() != null)
                {
                    Ride r = closest.GetComponent<Ride>();
                    // A working ride is left alone, because repair counts down and changes its
                    // state.
                    if (!(r.isWorking))
                    {
                        r.repair();
                    }
                    return;
                }

            }
    }
}

    /// <summary>
    /// isFloating is static and shared by all instances; it is true from the first drag frame until
    /// the button is released.
    /// </summary>
    public static bool isOnClick() { 
        return isFloating; 
    }

    private void rightClickEvent()
    {
        if (Input.GetMouseButtonDown(1))
        {
            RaycastHit hit;
            if (Physics.Raycast(Camera.main.ScreenPointToRay(Input.mousePosition), out hit))
            {
                var closest = hit.collider.gameObject;
                Debug.Log(closest);

                if (closest.GetComponent<Ride>() != null)
                {
                    Ride r = closest.GetComponent<Ride>();
                    // Ride types start at 1, so type 1 opens panel 0; UIManager's lists must be
                    // ordered by type.
                    ui.openPanel(r.type-1, hit.point);
                }

            }
        }
    }
}
