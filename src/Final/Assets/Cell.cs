/*
 * Holds one cell's live state, its pending revive and die flags, and its neighbour count.
 */
using UnityEngine;

public class Cell : MonoBehaviour
{
    public bool isAlive;
    public bool revive;
    public bool die;
    public int neighbours;
}
