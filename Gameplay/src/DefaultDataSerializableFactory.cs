using System.Collections.Generic;

/// <summary>
/// Factory for records of one type: every record is type 0 and a new T is made for it.
/// </summary>
public class DefaultDataSerializableFactory<T> : IDataSerializableFactory where T : IDataSerializable, new()
{
    private static IDataSerializableFactory instance = new DefaultDataSerializableFactory<T>();

    public static IDataSerializableFactory Instance
    {
        get { return instance; }
    }

    public int GetSerializableType(IDataSerializable data)
    {
        return 0;
    }

    public IDataSerializable GetInstance(int type)
    {
        return new T();
    }

    public Dictionary<int, string> GetTypes()
    {
        Dictionary<int, string> types = new Dictionary<int, string>();
        types[0] = typeof(T).Name;
        return types;
    }
}
