/*
 * Looks up each type recorded in a save in the running assembly, whatever assembly the stream
 * names. Any type other than SaveData stops the load with a SerializationException.
 */
using System;
using System.Reflection;
using System.Runtime.Serialization;

public sealed class VersionDeserializationBinder : SerializationBinder {
	public override Type BindToType(string assemblyName, string typeName) {
		if (!string.IsNullOrEmpty(assemblyName) && !string.IsNullOrEmpty(typeName)) {
			Type typeToDeserialize = null;
			assemblyName = Assembly.GetExecutingAssembly().FullName;
			typeToDeserialize = Type.GetType(string.Format("{0}, {1}", typeName, assemblyName)); 
			if (typeToDeserialize != typeof(SaveData)) {
				throw new SerializationException("Unexpected type in save file: " + typeName);
			}
			return typeToDeserialize;
		}
		return null;
	}
}
