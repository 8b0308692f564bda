using System;
using System.Runtime.Serialization;

/// <summary>
/// BinaryFormatter refuses System.Type, which ComponentJson keeps. As the formatter's surrogate for the runtime type
/// it writes the type's assembly-qualified name into a TypeReference, which reading turns back into the type.
/// </summary>
[Serializable]
public class TypeReference : ISerializationSurrogate, IObjectReference
{
    public string name;

    public static SurrogateSelector Selector()
    {
        SurrogateSelector selector = new SurrogateSelector();
        StreamingContext context = new StreamingContext(StreamingContextStates.All);
        // The runtime type for the values; Type itself for the arrays inside List<Type>.
        selector.AddSurrogate(typeof(Type).GetType(), context, new TypeReference());
        selector.AddSurrogate(typeof(Type), context, new TypeReference());
        return selector;
    }

    public void GetObjectData(object obj, SerializationInfo info, StreamingContext context)
    {
        info.SetType(typeof(TypeReference));
        info.AddValue("name", ((Type)obj).AssemblyQualifiedName);
    }

    public object SetObjectData(object obj, SerializationInfo info, StreamingContext context, ISurrogateSelector selector)
    {
        return obj;
    }

    public object GetRealObject(StreamingContext context)
    {
        return Type.GetType(name);
    }
}
