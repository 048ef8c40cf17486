// Stand-in for the Google Analytics plug-in: sends nothing, prints the session and each hit that
// it would send when the hits are dispatched.
using System.Collections.Generic;
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
  readonly List<string> hits = new List<string>();

  public void StartSession() { EngineHost.Print("Analytics: session started"); }
  public void StopSession() { EngineHost.Print("Analytics: session stopped"); }
  public void LogScreen(string title) { hits.Add("screen view " + title); }

  public void DispatchHits()
  {
    foreach (var hit in hits) EngineHost.Print("Analytics hit: " + hit);
    hits.Clear();
  }
}
