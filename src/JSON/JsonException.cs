namespace JSON {
	/// <summary>
	/// Thrown by JsonObject when a value is read or built as the wrong type.
	/// </summary>
	public class JsonException : System.Exception {
		public JsonException(string message) : base(message) {
		}
	}
}
