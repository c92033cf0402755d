// Stand-in for the GA_Analytics analytics service. Not rebuilt: it sends nothing; it prints each hit
// and keeps it in a list.
using System;
using System.Collections.Generic;

public static class GA_Analytics
{
    public static readonly List<string> hits = new List<string>();

    public static void LogScreen(string name) => Hit("Screen: " + name);

    public static void LogEvent(string category, string action) => Hit(category + ": " + action);

    static void Hit(string hit)
    {
        hits.Add(hit);
        Console.WriteLine("Analytics " + hit);
    }
}
