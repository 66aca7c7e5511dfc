/*
 * Plain holder pairing a string key with an untyped object value.
 */
namespace TsPlatform
{
	public class DictionaryEntry
	{
		public string Key { get; set; }

		public object Value { get; set; }
	}
}
