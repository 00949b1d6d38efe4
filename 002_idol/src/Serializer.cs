/*
 * Converts any serializable object to bytes with one shared BinaryFormatter and stores them under
 * a name through ES2.Save. It also turns a loaded byte list back into an object.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

	public class Serializer
{
	public static BinaryFormatter bf = new BinaryFormatter ();

	public static void saveBinary (object serializableObject, string saveName)
	{
		MemoryStream stream = new MemoryStream ();
		//boxingToByte
		bf.Serialize (stream, serializableObject);

		byte[] buffer = stream.ToArray ();
		List<byte> buf=new List<byte>();
		buf.AddRange(buffer);
		ES2.Save <byte> (buf, saveName);

		Debug.Log ("save:" + saveName);
	}

	/// <summary>
	/// Returns the deserialized object uncast, so callers must cast it to the type that was saved.
	/// </summary>
	public static object loadBinary(List<byte> tmp){

		byte[] tmpIndex=null;
		tmpIndex = tmp.ToArray ();
		MemoryStream stream2 = new MemoryStream(tmpIndex);
		return bf.Deserialize(stream2);   // キャストなし
	}
}
