/*
 * Turns AttackObjectData into JSON and back with JsonUtility, logging each serialized item; only
 * public fields appear in the output.
 */
using UnityEngine;

public static class JsonConverter
{

    public static string ConvertToJson(AttackObjectData attackObjectData)
    {
        string json = JsonUtility.ToJson(attackObjectData);
        Debug.Log(json);
        return json;
    }

    public static AttackObjectData RevertFromJson(string json)
    {
        return JsonUtility.FromJson<AttackObjectData>(json);
    }
}
