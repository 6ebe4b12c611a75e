using UnityEngine;

public static class JsonConverter
{

    /// <summary>
    /// Serializes only the public Json mirror fields and logs each result.
    /// </summary>
    public static string ConvertToJson(AttackObjectData gameObject)
    {
        string json = JsonUtility.ToJson(gameObject);
        Debug.Log(json);
        return json;
    }

    public static AttackObjectData RevertFromJson(string json)
    {
        AttackObjectData result = JsonUtility.FromJson<AttackObjectData>(json);
        return result;
    }
}
