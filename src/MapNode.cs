using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Waypoint in the path graph used to route visitors.
/// </summary>
public class MapNode : MonoBehaviour
{
    [SerializeField]
    public List<MapNode> adjNodes;
    //Flag of inidicate it is an exit or entrence node
    [SerializeField]
    public bool isEntrance;
    [SerializeField]
    public Ride parentRide;
    // Start is called before the first frame update
    public bool isRoot = false;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
