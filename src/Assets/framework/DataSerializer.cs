using Newtonsoft.Json;

namespace Staple
{
	/// <summary>JSON for data files and saves (public fields and properties).</summary>
	public static class DataSerializer
	{
		public static T Deserialize<T>(string text)
		{
			return JsonConvert.DeserializeObject<T>(text);
		}

		public static string Serialize(object value)
		{
			return JsonConvert.SerializeObject(value, Formatting.Indented);
		}
	}
}
