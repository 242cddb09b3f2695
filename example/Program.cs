using System;
using System.Linq;
using UnityEngine;

// The scene: the two prefabs and the grid that clones them.
var cell = new GameObject().AddComponent<Cell>();
cell.isAlive = true;
var dead = new GameObject().AddComponent<Cell>();
var cellGrid = new GameObject().AddComponent<CellGrid>();
cellGrid.cell = cell;
cellGrid.dead = dead;

// The player: seeding takes a frame a cell, then the 2 s timer passes every 121 frames and each time is a generation.
for (var frame = 1; frame <= 1363; frame++)
{
    // The 1000th frame seeds the last of the 1000 cells, so the prints fall at frames 1000, 1121,
    // 1242 and 1363.
    PlayerLoop.RunFrame(1f / 60);
    if (frame >= 1000 && (frame - 1000) % 121 == 0)
    {
        Console.WriteLine($"frame {frame}: {cellGrid.grid.Cast<int>().Sum()} live");
        for (var y = 10; y >= 1; y--)
        {
            // Each line is one y, top first, with the ten z slices side by side and x running
            // across each.
            Console.WriteLine(string.Join(" ", Enumerable.Range(1, 10).Select(z =>
                string.Concat(Enumerable.Range(1, 10).Select(x => cellGrid.grid[x, y, z] == 1 ? 'O' : '.')))));
        }
    }
}
