/*
 * Runs a three-dimensional Game of Life: a padded integer array holds each generation's state, and
 * one child object per interior position shows it. Awake allocates the array and starts the Init
 * coroutine, which fills it randomly and spawns a live or dead prefab at each position. Once Init
 * has placed the last position, Update steps the simulation about every two seconds. Each step
 * calls CheckGrid, which only reads the array and sets flags on the children, and then UpdateGrid,
 * which applies those flags to the array and replaces the children.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CellGrid : MonoBehaviour
{
    public int gridLength = 10;

    public float buffer = 0.0001f;

    public Cell cell;

    public Cell dead;

    /// <summary>
    /// Holds 1 for live and 0 for dead; indices 0 and gridLength+1 form a border that is never
    /// written, so it stays 0 and neighbour lookups stay in range.
    /// </summary>
    public int[,,] grid;

    public List<Cell> cells;

    bool gridInitialised;

    float timer;
    
    void Awake()
    {
        cells = new List<Cell>();
        grid = new int[gridLength+2, gridLength+2, gridLength+2];

        StartCoroutine("Init");
        
    }

    IEnumerator Init()
    {
        for (int x = 1; x < gridLength+1; x++)
        {
            for (int y = 1; y < gridLength+1; y++)
            {
                for (int z = 1; z <  gridLength+1; z++)
                {
                    // Random.Range with int bounds excludes the upper bound, so each position is
                    // live or dead with equal odds.
                    if (System.Convert.ToBoolean(Random.Range(0, 2)))
                    {
                        cell.transform.position = new Vector3(x, y, z);
                        grid[x, y, z] = 1;
                        Instantiate(cell.gameObject, transform, true);
                    }
                    else
                    {
                        dead.transform.position = new Vector3(x, y, z);
                        grid[x, y, z] = 0;
                        Instantiate(dead.gameObject, transform, true);
                    }
                    // Only the last interior position matches, so Update starts stepping only
                    // after every child exists.
                    if (new Vector3(x,y,z) == new Vector3(gridLength, gridLength, gridLength))
                    {
                        gridInitialised = true;
                    }

                    yield return new WaitForSeconds(buffer);
                }
            }
        }
    }

    public void CheckGrid()
    {
        var neighbours = 0;

        for (int x = 1; x < gridLength+1; x++)
        {
            for (int y = 1; y < gridLength+1; y++)
            {
                for (int z = 1; z < gridLength+1; z++)
                {
                    neighbours = 0;

                    // Scans the 3x3x3 cube around the position, which includes the position
                    // itself.
                    for (int x2 = x-1; x2 < x+2; x2++)
                    {
                        for (int y2 = y-1; y2 < y+2; y2++)
                        {
                            for (int z2 = z-1; z2 < z+2; z2++)
                            {
                                if (grid[x2, y2, z2] == 1)
                                {
                                    neighbours++;
                                }
                            }
                        }
                    }

                    foreach (Transform child in transform)
                    {
                        if (child.position == new Vector3(x, y, z))
                        {
                            if (child.GetComponent<Cell>().isAlive)
                            {
                                // Removes the cell's own count; for example, four 1s in the cube
                                // give three neighbours, so the cell survives.
                                neighbours--;

                                child.GetComponent<Cell>().neighbours = neighbours;

                                if (neighbours < 2 || neighbours > 3)
                                {
                                    child.GetComponent<Cell>().die = true;
                                }
                                else
                                {
                                    child.GetComponent<Cell>().die = false;
                                }
                            }

                            else if (!child.GetComponent<Cell>().isAlive)
                            {
                                child.GetComponent<Cell>().neighbours = neighbours;

                                // A dead cell adds 0 to its own count, so no correction is needed;
                                // it revives with exactly three live neighbours.
                                if (neighbours == 3)
                                {
                                    child.GetComponent<Cell>().revive = true;
                                }
                                else
                                {
                                    child.GetComponent<Cell>().revive = false;
                                }
                            }
                        }

                    }
                }
            }
        }
    }

    public void UpdateGrid()
    {
        foreach (Transform child in transform)
        {
            if (child.GetComponent<Cell>().revive)
            {
                // Moves the prefab to the child's position so the new instance spawns there; the
                // rounded coordinates index the array.
                cell.transform.position = child.transform.position;
                var position = cell.transform.position;

                int x = System.Convert.ToInt32(position.x);
                int y = System.Convert.ToInt32(position.y);
                int z = System.Convert.ToInt32(position.z);

                grid[x, y, z] = 1;
                Destroy(child.gameObject);
                Instantiate(cell, transform, true);
            }

            if (child.GetComponent<Cell>().die)
            {
                dead.transform.position = child.transform.position;
                var position = dead.transform.position;

                int x = System.Convert.ToInt32(position.x);
                int y = System.Convert.ToInt32(position.y);
                int z = System.Convert.ToInt32(position.z);

                grid[x, y, z] = 0;
                Destroy(child.gameObject);
                Instantiate(dead, transform, true);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (gridInitialised)
        {
            timer += Time.deltaTime;

            // Because CheckGrid sets every flag from the unchanged array before UpdateGrid writes
            // to it, all cells advance from the same generation.
            if (timer > 2f)
            {
                CheckGrid();
                UpdateGrid();
                timer = 0;
            }
        }
    }
}
