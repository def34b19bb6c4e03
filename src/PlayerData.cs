/*
 * Carries a PlayFab ID, round, location and date as strings and converts them to and from a flat
 * JSON object with MiniJSON. Keys are the PlayerDataType integer values written as decimal text,
 * so a member with value 2 is stored under key "2". Both directions use the same ToKey mapping, so
 * keys written by ToJsonString are the ones the constructor reads.
 */
using UnityEngine;
using System.Collections.Generic;
using MiniJSON;

public class PlayerData{

    public PlayerData(string jsonString)
    {
        // A missing key throws KeyNotFoundException and a non-string value fails the cast, so
        // every field must be present as a JSON string.
        Dictionary<string, object> j = (Dictionary<string, object>)Json.Deserialize(jsonString);
        this.playfabID = (string)j[ToKey(PlayerDataType.PlayfabID)];
        this.roundNum = (string)j[ToKey(PlayerDataType.Round)];
        this.location = (string)j[ToKey(PlayerDataType.Location)];
        this.date = (string)j[ToKey(PlayerDataType.Date)];
    }

    public PlayerData(string PlayfabID, string RoundNum, string Location, string Date)
    {
        this.playfabID = PlayfabID;
        this.roundNum = RoundNum;
        this.location = Location;
        this.date = Date;
    }

    public string playfabID{get;set;}
    public string roundNum{get;set;}
    public string location{get;set;}
    public string date{get;set;}

    public string ToJsonString()
    {
        Dictionary<string, object> dict = new Dictionary<string, object>()
        {
            {ToKey(PlayerDataType.PlayfabID),playfabID},
            {ToKey(PlayerDataType.Round),roundNum},
            {ToKey(PlayerDataType.Location),location},
            {ToKey(PlayerDataType.Date),date}
        };

        string jsonString = Json.Serialize(dict);
        return jsonString;
    }

    public override string ToString()
    {
        return "PlayfabID= "+playfabID + " RoundNum= " + roundNum + " Location= " + location + " Date= " + date;
    }

    private string ToKey(PlayerDataType pdType)
    {
        return ((int)pdType).ToString();
    }

}
