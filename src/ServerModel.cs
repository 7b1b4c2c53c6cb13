using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Field names match the server's JSON keys and must not be renamed.
/// </summary>
[System.Serializable]
public class PutServerModel
{
    public string name;
    public string rating;
}

[System.Serializable]
public class UserModel
{
    public string uuid;
    public string name;
    public int best_rating;
    public int total_rating;
    public int best_position;
    public int total_position;
}

[System.Serializable]
public class Player
{
    public UserModel data;
}

[System.Serializable]
public class Meta
{
    public Player player;
}

/// <summary>
/// A server reply: the players, and the current player's positions when asked for.
/// </summary>
[System.Serializable]
public class DataFromServerModel
{
    public List<UserModel> data = new List<UserModel>();
    public Meta meta;
}
