using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// Clase con variables y metodos utiles de uso común en todo el juego con operaciones comunes.
/// </summary>
public class Auxiliar {
	
	/// <summary>
	/// Metodo que retorna un clon o copia de la clase enviada.
	/// </summary>
	/// <returns>Copia de la clase enviada</returns>
	/// <typeparam name="T">Tipo de clase de la que se creará la copia</typeparam>
	/// <param name="source">Clase original a copiar</param>
	public static T Clone<T>(T source)
	{
		// This check runs before the null check, so a null of a non-serializable type still
		// throws.
		if (!typeof(T).IsSerializable)
		{
			throw new ArgumentException("The type must be serializable.", "source");
		}

		// Don't serialize a null object, simply return the default for that object
		if (Object.ReferenceEquals(source, null))
		{
			// For a null source, default(T) is null for reference types.
			return default(T);
		}

		IFormatter formatter = new BinaryFormatter();
		Stream stream = new MemoryStream();
		using (stream)
		{
			// A full serialize and deserialize round trip gives a deep copy, so every object
			// reached from source must be serializable too.
			formatter.Serialize(stream, source);
			// The stream must be rewound, or Deserialize would read from the end of what was just
			// written.
			stream.Seek(0, SeekOrigin.Begin);
			return (T)formatter.Deserialize(stream);
		}
	}
}

/// <summary>
/// Auxiliar.Clone como metodo de extension: x.Clone() devuelve una copia profunda de x.
/// </summary>
public static class AuxiliarExtension {

	public static T Clone<T>(this T source)
	{
		return Auxiliar.Clone(source);
	}
}
