/*
 * Extension method that deep-copies a value by serializing it with BinaryFormatter into a memory
 * stream, rewinding the stream and deserializing it.
 */
using System;

public static class GarlicObjectCopier
{
	public static T Clone<T>(this T source)  
	{
		// The check uses the static type T, so it throws even when source is null.
		if (!typeof(T).IsSerializable)
		{
			throw new ArgumentException("The type must be serializable.", "source");
		}
		
		if (System.Object.ReferenceEquals(source, null)) 
		{
			return default(T);
		}
		
		System.Runtime.Serialization.IFormatter formatter = new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter();
		System.IO.Stream stream = new System.IO.MemoryStream();
		using (stream) 
		{
			formatter.Serialize(stream, source);
			stream.Seek(0, System.IO.SeekOrigin.Begin);
			return (T)formatter.Deserialize(stream);
		}
	}
}
