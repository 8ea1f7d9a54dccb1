/*
 * Keeps one shared list of Ground objects; Register skips any already listed, so each appears at
 * most once.
 */
using UnityEngine;
using System.Collections.Generic;

public class GroundManager : Singleton<GroundManager>
{

    List<Ground> vars = new List<Ground>();

    public List<Ground> Vars { get { return vars; } }

    public void Register(Ground var)
    {
        if (!vars.Contains(var))
        {
            vars.Add(var);
        }
    }

    public void Remove(Ground var)
    {
        vars.Remove(var);
    }
}
