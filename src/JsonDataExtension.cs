using System.Collections.Generic;
using LitJson;

/// <summary>
/// The JsonData readers that Utils.jsonDataToIntList calls and the LitJson package lacks.
/// </summary>
public static class JsonDataExtension
{
    public static IList<JsonData> ValueAsArray(this JsonData data)
    {
        var list = new List<JsonData>();
        for (int i = 0; i < data.Count; i++)
        {
            list.Add(data[i]);
        }
        return list;
    }

    public static int ValueAsInt(this JsonData data)
    {
        return (int)data;
    }
}
