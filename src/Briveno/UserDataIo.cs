/*
 * Stores and restores objects as XML text under string keys in PlayerPrefsFast, using
 * XmlSerializer for type T in both directions. Saving only calls SetString; nothing is written out
 * until WritePlayerPrefs calls Flush. The remaining classes are EventArgs carriers for count
 * changes, power-up updates and conflict strings.
 */
using System.Xml;
using System.Xml.Serialization;
using System.IO;
using System.Text;

namespace Briveno
{
	public static class UserDataIo
	{

		/// <summary>
		/// Returns null when the key holds no text, so callers can tell that no data exists and
		/// create it themselves. Otherwise it deserializes to T, and `as T` gives null if the
		/// result is not a T.
		/// </summary>
		public static T GetData<T>(string key) where T : class, new()
		{

			T returnValue;

			string serializedData = PlayerPrefsFast.GetString(key);

			// See if the data exists
			if (!string.IsNullOrEmpty(serializedData))
			{

				// Deserialize into an object again
				using (TextReader textReader = new StringReader(serializedData))
				{
					using (XmlTextReader xmlReader = new XmlTextReader(textReader))
					{
						// With no resolver, the reader does not fetch external resources named by
						// the stored XML.
						xmlReader.XmlResolver = null;

						XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));

						returnValue = xmlSerializer.Deserialize(xmlReader) as T;

					}
				}

			}
			// New data, so return null
			else
			{
				returnValue = null;
			}

			return returnValue;
		}

		/// <summary>
		/// Serializes data into an ASCII XmlTextWriter over a memory stream, reads that stream back
		/// as a string, and stores the string under key.
		/// </summary>
		public static void SaveData<T>(string key, T data)
		{

			// Serialize the object into a string to save as a key/value pair
			string serializedData = string.Empty;

			using (MemoryStream memoryStream = new MemoryStream())
			{

				using (XmlTextWriter xmlWriter = new XmlTextWriter(memoryStream, Encoding.ASCII))
				{

					XmlSerializer xmlSerializer = new XmlSerializer(typeof(T));
					xmlSerializer.Serialize(xmlWriter, data);

					// Rewinds the stream so ReadToEnd returns the serialized text from its start,
					// not the empty tail.
					memoryStream.Position = 0;

					TextReader textReader = new StreamReader(memoryStream);
					serializedData = textReader.ReadToEnd();
				}
			}

			PlayerPrefsFast.SetString(key, serializedData);
		}

		/// <summary>
		/// Persists all pending SetString and SetInt calls; call it after SaveData.
		/// </summary>
		public static void WritePlayerPrefs()
		{
			PlayerPrefsFast.Flush();
		}

	}

	/// <summary>
	/// Holds the new count and the count it replaced.
	/// </summary>
	public class CountUpdatedEventArgs : System.EventArgs
	{

		public CountUpdatedEventArgs(int count, int oldCount)
		{
			Count = count;
			OldCount = oldCount;
		}

		public int Count { get; set; }
		public int OldCount { get; set; }
	}

	public class PowerUpUpdatedEventArgs : System.EventArgs
	{

		public PowerUpUpdatedEventArgs(IPowerUp powerUp, bool isUsable, bool fromQueue)
		{
			PowerUp = powerUp;
			IsUsable = isUsable;
			FromQueue = fromQueue;
		}

		public bool FromQueue { get; set; }
		public bool IsUsable { get; set; }
		public IPowerUp PowerUp { get; set; }

	}

	public class ResolveConflictEventArgs : System.EventArgs
	{
		public ResolveConflictEventArgs(string resolveString)
		{
			ResolveString = resolveString;
		}

		public string ResolveString { get; set; }
	}
}
