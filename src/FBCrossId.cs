/*
 * Plain data holders for Facebook ids. FbCrossId pairs a game id with a Facebook id and is marked
 * serializable. FbBusinessResponse holds a list of FbCrossUser entries, and each entry pairs a
 * user id with an FbApp.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class FbCrossId
{
    public FbCrossId()
    {
    }

    /// <summary>
    /// Arguments come game id first, then Facebook id.
    /// </summary>
    public FbCrossId(string gameId, string fbId)
    {
        FbId = fbId;
        GameId = gameId;
    }

    public string GameId { get; set; }

    public string FbId { get; set; }
}

public class FbApp
{
    public FbApp()
    {
    }

    public string Name { get; set; }

    public string Namespace { get; set; }

    public string Id { get; set; }
}

public class FbCrossUser
{
    public FbCrossUser()
    {
    }

    public string Id { get; set; }

    public FbApp App { get; set; }
}

public class FbBusinessResponse
{
    public FbBusinessResponse()
    {
    }

    public List<FbCrossUser> data { get; set; }
}
