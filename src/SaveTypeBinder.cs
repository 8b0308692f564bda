using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

/// <summary>
/// AutoSave reads byBin.txt through this binder, so the formatter builds only the types a save holds: the game's own
/// serializable data, strings, primitives, System.Type and lists or arrays of them. Any other type stops the load.
/// </summary>
public class SaveTypeBinder : SerializationBinder
{
    public override Type BindToType(string assemblyName, string typeName)
    {
        Type type = Type.GetType(typeName + ", " + assemblyName);
        if (type == null || !Allowed(type))
        {
            throw new SerializationException("存档里有不认识的类型：" + typeName);
        }
        return type;
    }

    static bool Allowed(Type type)
    {
        if (type.IsArray)
        {
            return Allowed(type.GetElementType());
        }
        if (type.IsGenericType)
        {
            return type.GetGenericTypeDefinition() == typeof(List<>) && Allowed(type.GetGenericArguments()[0]);
        }
        return type.Assembly == typeof(SaveTypeBinder).Assembly || type.IsPrimitive
            || type == typeof(string) || type == typeof(object) || type == typeof(Type);
    }
}
