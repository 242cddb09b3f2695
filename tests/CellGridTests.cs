/*
 * Tests CellGrid on a 3×3×3 grid. Each test gets a new grid, and the constructor seeds it before
 * the test runs. LivePositions checks the children against grid and returns the live positions.
 * The generation test replaces the seed with a row and follows it for two generations.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The stand-in's player loop is static, so these stay in one class and run in turn.
public class CellGridTests
{
    static readonly Vector3[] cube = (from x in Enumerable.Range(1, 3) from y in Enumerable.Range(1, 3) from z in Enumerable.Range(1, 3) select new Vector3(x, y, z)).ToArray();

    CellGrid cellGrid = new GameObject().AddComponent<CellGrid>();

    public CellGridTests()
    {
        cellGrid.cell = new GameObject().AddComponent<Cell>();
        cellGrid.cell.isAlive = true;
        cellGrid.dead = new GameObject().AddComponent<Cell>();
        cellGrid.gridLength = 3;
        // Seeding takes one frame per cell, so these 27 frames fill the 27 cells, and the tests
        // count later frames from the end of seeding.
        RunFrames(27);
    }

    static void RunFrames(int count)
    {
        for (var frame = 0; frame < count; frame++)
        {
            PlayerLoop.RunFrame(1f / 60);
        }
    }

    // Checks that there is one child at each position of the cube and that grid agrees with each child's Cell.
    List<Vector3> LivePositions()
    {
        var children = new List<Transform>();
        foreach (Transform child in cellGrid.transform)
        {
            children.Add(child);
            var position = child.position;
            Assert.Equal(child.GetComponent<Cell>().isAlive ? 1 : 0, cellGrid.grid[(int)position.x, (int)position.y, (int)position.z]);
        }
        Assert.Equivalent(cube, children.Select(child => child.position), true);
        return children.Where(child => child.GetComponent<Cell>().isAlive).Select(child => child.position).ToList();
    }

    [Fact]
    public void SeedingFillsTheCube()
    {
        LivePositions();
    }

    [Fact]
    public void EachTwoSecondsAfterSeedingIsOneGeneration()
    {
        // The seeded children are removed at once, so the rebuilt cube has exactly one child at
        // each position.
        foreach (Transform child in cellGrid.transform)
        {
            Object.Destroy(child.gameObject);
        }
        var row = cube.Where(position => position.y == 2 && position.z == 2).ToArray();
        foreach (var position in cube)
        {
            var live = row.Contains(position);
            var prefab = live ? cellGrid.cell : cellGrid.dead;
            // Instantiate copies the prefab's position, so the prefab is moved before each clone
            // is made.
            prefab.transform.position = position;
            Object.Instantiate(prefab, cellGrid.transform, true);
            // grid is set by hand to match the new children, because LivePositions asserts that
            // the two agree.
            cellGrid.grid[(int)position.x, (int)position.y, (int)position.z] = live ? 1 : 0;
        }
        var plane = cube.Where(position => position.x == 2).ToArray();
        // After 110 frames no generation has passed yet. The 121st frame turns the row (1,2,2) to
        // (3,2,2) into all nine cells of the plane x = 2.
        RunFrames(110);
        Assert.Equivalent(row, LivePositions(), true);
        RunFrames(11);
        Assert.Equivalent(plane, LivePositions(), true);
        RunFrames(119);
        Assert.Equivalent(plane, LivePositions(), true);
        // Frame 242 after seeding is the second generation, and only the plane's four corners stay
        // alive: (2,1,1), (2,1,3), (2,3,1) and (2,3,3).
        RunFrames(2);
        Assert.Equivalent(plane.Where(position => position.y != 2 && position.z != 2), LivePositions(), true);
    }
}
