using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Battle_Royale
{
	/// <summary>Deep copies of serializable objects, made by writing the object out and reading it back.</summary>
	public static class ObjectCopier
	{
		public static T Clone<T>(T source)
		{
			if (source == null)
			{
				return default(T);
			}
			BinaryFormatter formatter = new BinaryFormatter();
			using (MemoryStream stream = new MemoryStream())
			{
				formatter.Serialize(stream, source);
				stream.Position = 0;
				return (T)formatter.Deserialize(stream);
			}
		}
	}
}
