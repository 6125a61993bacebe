// Stand-in for JsonFx: JsonFx.Json.JsonOptInAttribute, JsonMemberAttribute.
namespace JsonFx.Json {
	// Only members marked JsonMember are serialized.
	public sealed class JsonOptInAttribute : System.Attribute {
	}

	// Marks a serialized member.
	public sealed class JsonMemberAttribute : System.Attribute {
	}
}
