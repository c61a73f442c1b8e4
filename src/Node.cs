/*
 * A grid cell whose connections are direction indices in the range 0 to directions−1. Rotate turns
 * every connection one step, and Copy makes a shallow clone.
 */
using UnityEngine;

public class Node : MonoBehaviour
{
    public int directions = 4;
    public int[] connections;
    public Node parent;
    public int parentPoint;

    public int column;
    public int row;

    public bool isStartNode;
    public bool isGoalNode;
    public bool connected;
    public bool goalAchieved;

    public void AddConnections(params int[] values)
    {
        // The existing array is reused when it is long enough, so extra old entries remain;
        // {0,2,3} after AddConnections(1) becomes {1,2,3}.
        if (connections == null || connections.Length < values.Length)
        {
            connections = new int[values.Length];
        }
        for (int i = 0; i < values.Length; i++)
        {
            connections[i] = values[i];
        }
    }

    public void Rotate()
    {
        for (int i = 0; i < connections.Length; i++)
        {
            // With directions 4, a connection of 3 wraps to 0.
            connections[i] = (connections[i] + 1) % directions;
        }
    }

    public Node Copy()
    {
        // This is a shallow copy: the clone shares the connections array, so rotating either node
        // changes both.
        return (Node)this.MemberwiseClone();
    }
}
