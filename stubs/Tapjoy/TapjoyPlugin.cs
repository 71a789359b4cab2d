// Stand-in for the Tapjoy SDK: TapjoyPlugin, reporting completed actions; it keeps the action ids only.
using System.Collections.Generic;

public static class TapjoyPlugin
{
    public static readonly List<string> CompletedActions = new List<string>();

    public static void ActionComplete(string actionId)
    {
        CompletedActions.Add(actionId);
    }
}
