using Newtonsoft.Json.Linq;
using System.Collections.Generic;

namespace Sellatix.Communication.Services.Register
{
	/// <summary>
	/// Register reply. Error holds false on success, or an object of field names each with its
	/// messages.
	/// </summary>
	public class RegisterResponse
	{
		public object Error { get; set; }

		public bool HasError()
		{
			if (Error == null)
				return false;

			return Error.ToString().TrimStart().StartsWith("{");
		}

		public IEnumerable<KeyValuePair<string, string>> ListErrors()
		{
			var jObject = this.Error as JObject;
			foreach (var item in jObject)
			{
				yield return new KeyValuePair<string, string>(item.Key, item.Value.First.ToString());
			}
		}
	}
}
