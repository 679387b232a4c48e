using System;
using System.IO;
using UnityEngine;
using Xunit;

// The tests share the engine stand-in's static state: one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Plays the game as the host does and reads what it prints.
static class Play
{
    public static void Frames(int count, params KeyCode[] held)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Frame(1 / 30f, held, Vector3.zero);
        }
    }

    // A wall on the map pieces' layer: it blocks the enemies' sight and echoes footsteps.
    public static void Wall(Vector3 position, Vector3 size)
    {
        GameObject wall = new GameObject("Wall") { layer = Host.MapLayer };
        wall.transform.position = position;
        wall.AddComponent<BoxCollider>().size = size;
    }

    public static string Printed(Action run)
    {
        StringWriter printed = new StringWriter();
        TextWriter output = Console.Out, error = Console.Error;
        Console.SetOut(printed);
        Console.SetError(printed);
        try
        {
            run();
        }
        finally
        {
            Console.SetOut(output);
            Console.SetError(error);
        }
        return printed.ToString();
    }
}
