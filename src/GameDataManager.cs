using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

/// <summary>
/// Loads every data table of the game: each GameData&lt;T&gt; class in the assembly reads
/// data/&lt;TableId&gt;.json (next to the running assembly), in order of class name. DataVersion is
/// the CRC32 of the loaded files, in hex; empty before the first load.
/// </summary>
public class GameDataManager : Singleton<GameDataManager>
{
    private string _dataVersion = string.Empty;

    public string DataVersion
    {
        get { return _dataVersion; }
    }

    public void LoadAll()
    {
        string dataDirectory = Path.Combine(AppContext.BaseDirectory, "data");
        uint crc = 0;
        StringUID.InitialiseCRCGeneration(ref crc);

        foreach (Type tableType in FindTableTypes())
        {
            GameDataLoader table = GetInstance(tableType);
            string fileName = table.TableId() + ".json";
            string path = Path.Combine(dataDirectory, fileName);
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("No data file data/" + fileName + " for " + tableType.Name, fileName);
            }

            string json = File.ReadAllText(path);
            table.LoadFromJson(json);
            StringUID.CRCGenerationAddString(json, ref crc);
        }

        StringUID.FinaliseCRCGeneration(ref crc);
        _dataVersion = crc.ToString("x8");
    }

    private static List<Type> FindTableTypes()
    {
        List<Type> tableTypes = new List<Type>();
        foreach (Type type in typeof(GameDataManager).Assembly.GetTypes())
        {
            Type gameDataBase = type.IsAbstract ? null : GetGameDataBase(type);
            // Only the class named in its own GameData<T>, whose Instance it is.
            if (gameDataBase != null && gameDataBase.GetGenericArguments()[0] == type)
            {
                tableTypes.Add(type);
            }
        }
        tableTypes.Sort(CompareByName);
        return tableTypes;
    }

    private static int CompareByName(Type a, Type b)
    {
        return string.CompareOrdinal(a.Name, b.Name);
    }

    private static Type GetGameDataBase(Type type)
    {
        for (Type baseType = type.BaseType; baseType != null; baseType = baseType.BaseType)
        {
            if (baseType.IsGenericType && baseType.GetGenericTypeDefinition() == typeof(GameData<>))
            {
                return baseType;
            }
        }
        return null;
    }

    private static GameDataLoader GetInstance(Type tableType)
    {
        PropertyInfo instance = GetGameDataBase(tableType).GetProperty("Instance", BindingFlags.Public | BindingFlags.Static);
        return (GameDataLoader)instance.GetValue(null);
    }
}
