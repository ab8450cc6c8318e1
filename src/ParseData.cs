/*
 * Turns rows of comma-separated text into new instances of a type by matching header names to that
 * type's public fields and properties through reflection. ParseObjects first has AddObjectMetadata
 * cache the type's member table in the static object_metadata dictionary. It then reads the header
 * row and the num rows after it, converting each cell with GetValue according to the member's
 * type. Only string, int, float, bool and double members are converted; members of any other type
 * receive null.
 */
using UnityEngine;

public class ParseData
{
    /// <summary>
    /// Parses a list of objects from a table of strings.
    /// </summary>
    /// <param name="type">Type.</param>
    /// <param name="values">Values.</param>
    /// <param name="startRow">Start row.</param>
    /// <param name="num">Number of instances to parse</param>
    public static object[] ParseObjects(System.Type type, string[] values, int startRow, int num)
    {
       
        // This must run before the lookup below, which throws for a type that is not cached.
        AddObjectMetadata(type);

        ObjectMetadata type_metadata = object_metadata[type];

        object[] returnInstance = new object[num];
        // values[startRow] is the header, so result n comes from values[startRow + 1 + n].
        string[] attributes = values[startRow].Split(',');
        // Columns run up to but not including the last header entry; for example, header
        // "id,name,hp" fills only id and name. A data row with fewer cells than that throws
        // IndexOutOfRangeException.
        int len = attributes.Length - 1;
        for (int n = 0; n < num; n++)
        {
            string[] action = values[n + startRow + 1].Split(',');
            returnInstance[n] = System.Activator.CreateInstance(type);

            for (int i = 0; i < len; i++)
            {
                string attribute = attributes[i];
                string value = action[i];
                // Header names that match no public member are skipped without error.
                if (type_metadata.Properties.ContainsKey(attribute))
                {
                    PropertyMetadata prop_data = type_metadata.Properties[attribute];

                    if (prop_data.IsField)
                    {
                        ((System.Reflection.FieldInfo)prop_data.Info).SetValue(returnInstance[n], GetValue(value, prop_data.Type));
                    }
                    else
                    {
                        System.Reflection.PropertyInfo p_info =
                            (System.Reflection.PropertyInfo)prop_data.Info;

                        // Read-only properties are left at their default value.
                        if (p_info.CanWrite)
                            p_info.SetValue(returnInstance[n], GetValue(value, prop_data.Type), null);
                    }
                }

            }
        }
        return returnInstance;
    }

    /// <summary>
    /// Cache shared by all calls and keyed by type; no entry is ever removed.
    /// </summary>
    private static System.Collections.Generic.IDictionary<System.Type, ObjectMetadata> object_metadata = new System.Collections.Generic.Dictionary<System.Type, ObjectMetadata>();

    /// <summary>
    /// Analiza la esructura del objeto
    /// </summary>
    /// <param name="type"></param>
    private static void AddObjectMetadata(System.Type type)
    {
       
        // Each type is analysed only once, and later calls return here.
        if (object_metadata.ContainsKey(type))
            return;
        
        ObjectMetadata data = new ObjectMetadata();
        if (type.GetInterface("System.Collections.IDictionary") != null)
            data.IsDictionary = true;

        data.Properties = new System.Collections.Generic.Dictionary<string, PropertyMetadata>();
        foreach (System.Reflection.PropertyInfo p_info in type.GetProperties())
        {
            // Properties named Item are treated as indexers and never enter the member table. A
            // single string-parameter indexer only records its value type as ElementType.
            if (p_info.Name == "Item")
            {
                System.Reflection.ParameterInfo[] parameters = p_info.GetIndexParameters();

                if (parameters.Length != 1)
                    continue;

                if (parameters[0].ParameterType == typeof(string))
                    data.ElementType = p_info.PropertyType;

                continue;
            }

            PropertyMetadata p_data = new PropertyMetadata();
            p_data.Info = p_info;
            p_data.Type = p_info.PropertyType;
            data.Properties.Add(p_info.Name, p_data);
        }

        // GetProperties and GetFields with no flags return public members only, so private members
        // are never set.
        foreach (System.Reflection.FieldInfo f_info in type.GetFields())
        {
            PropertyMetadata p_data = new PropertyMetadata();
            p_data.Info = f_info;
            p_data.IsField = true;
            p_data.Type = f_info.FieldType;
            data.Properties.Add(f_info.Name, p_data);
        }
       

        // If the type is already present, Add throws ArgumentException, which is swallowed, and
        // the earlier entry stays.
        try
        {
            object_metadata.Add(type, data);
        }
        catch (System.ArgumentException) { }
    }

    /// <summary>
    /// 根据类型解析字符串
    /// </summary>
    /// <param name="v"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    private static object GetValue(string v, System.Type type)
    {
        // Parsing uses the current culture and throws FormatException on bad text, such as "1.5"
        // for an int member.
        if (typeof(string) == type)
            return v;
        if (typeof(int) == type)
            return int.Parse(v);
        if (typeof(float) == type)
            return float.Parse(v);
        if (typeof(bool) == type)
            return bool.Parse(v);
        if (typeof(double) == type)
            return double.Parse(v);
        return null;
    }
}
