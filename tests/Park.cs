using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the game as play/ does and drives it with play/'s commands.</summary>
public abstract class Park
{
    readonly StringWriter output = new();

    protected Park()
    {
        Console.SetOut(output);
        Program.Start();
    }

    /// <summary>Runs command lines; returns what they printed.</summary>
    protected string Run(params string[] lines)
    {
        output.GetStringBuilder().Clear();
        foreach (var line in lines) Program.Run(line);
        return output.ToString();
    }

    protected static Visitor[] Visitors => UnityEngine.Object.FindObjectsOfType<Visitor>();
    protected static Ride RideNamed(string name) => GameObject.Find(name).GetComponent<Ride>();
    protected static Visitor[] QueuedAt(Ride ride) => Visitors.Where(v => v.inRide && v.ride == ride && v.GetComponent<MeshRenderer>().enabled).ToArray();
    protected static string At(Vector3 p) => FormattableString.Invariant($"{p.x} {p.z}");
}
