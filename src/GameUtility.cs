using System.Collections.Generic;
using UnityEngine;

public class GameUtility : MonoBehaviour
{
    public List<MapNode> mapNodes;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Linear search over mapNodes for the node closest to position.
    /// </summary>
    public MapNode findNearestNode(Vector3 position) {
        float minDistance = float.MaxValue;
        // If mapNodes is empty the returned value is this placeholder, not a node in the list.
        MapNode nearestNode = new MapNode();
        foreach (MapNode node in mapNodes) {
            // Strict less-than means the earlier node wins ties.
            if (Vector3.Distance(position, node.transform.position) < minDistance) {
                minDistance = Vector3.Distance(position, node.transform.position);
                nearestNode = node;
            }
        }

        return nearestNode;
    }
}
