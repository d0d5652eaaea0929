// A replacement of the JSON library: the WWW's text is handed on to Newtonsoft.Json.
using Newtonsoft.Json;
using UnityEngine;

namespace EasyJSON {
	public class Serializer {
		public static T Deserialize<T>(WWW www) {
			return JsonConvert.DeserializeObject<T>(www.text);
		}
	}
}
