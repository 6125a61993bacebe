/*
 * Exercises JsonObject from the JSON namespace: parsing text into typed nodes, indexing that gives
 * UNDEFINED for anything missing, conversion chosen by target type, and mapping onto classes,
 * structs and anonymous objects. Objects built by hand and by reflection are stringified and
 * parsed back to check the values survive. Number text is checked under a culture whose decimal
 * mark is a comma.
 */
using System;
using System.Globalization;
using JSON;
using Xunit;

public class JsonObjectTests {
	public class Pos {
		public int? x;
		public double y;
	}

	public struct Spot {
		public int x;
		public double y;
	}

	/// <summary>
	/// The const, the "preset" initializer and the Prop property show which members mapping reads
	/// and writes.
	/// </summary>
	public class Hero {
		public const int MaxLv = 99;
		public string name;
		public int? lv;
		public double hp;
		public bool? ok;
		public int[] tags;
		public Pos pos;
		public string title = "preset";
		public int Prop { get; set; } = 9;
	}

	/// <summary>
	/// Includes a newline, spaces around a colon, a null field, a field Hero lacks and no title.
	/// </summary>
	const string HeroJson = "{ \"name\" : \"Rin\", \"lv\":12, \"hp\":3.5, \"ok\":true,\n \"tags\":[1,2,3], \"pos\":{\"x\":-1,\"y\":2e2}, \"none\":null, \"Prop\":5 }";

	[Fact]
	public void Parse_ReadsNestedObjectsAndArrays() {
		var o = JsonObject.parse(HeroJson);
		Assert.Equal(JsonValueType.OBJECT, o.type);
		Assert.Equal("Rin", o["name"].str());
		Assert.Equal(12, o["lv"].convert<int>());
		Assert.Equal(3.5, o["hp"].number());
		Assert.True(o["ok"].boolean());
		Assert.Equal(3, o["tags"].count());
		Assert.Equal(2, o["tags"][1].integer());
		Assert.Equal(-1, o["pos"]["x"].integer());
		Assert.Equal(200.0, o["pos"]["y"].number());
		Assert.Equal(JsonValueType.NULL, o["none"].type);
		// Indexing past a missing key or array end yields UNDEFINED at every level instead of
		// throwing.
		Assert.Equal(JsonValueType.UNDEFINED, o["pos"]["z"]["w"].type);
		Assert.Equal(JsonValueType.UNDEFINED, o["tags"][3].type);
	}

	[Theory]
	[InlineData("")]
	[InlineData("{\"a\":}")]
	[InlineData("{\"\":1}")]
	[InlineData("{\"a\" 1}")]
	[InlineData("{,}")]
	[InlineData("[1 2]")]
	[InlineData("{\"a\":1} x")]
	[InlineData("012")]
	[InlineData("-")]
	[InlineData("1.x")]
	[InlineData("1e+x")]
	[InlineData("trux")]
	[InlineData("\"abc")]
	[InlineData("\"\\q\"")]
	[InlineData("\"\\u12\"")]
	[InlineData("\"\\u12zz\"")]
	public void Parse_InvalidTextReturnsNull(string text) {
		Assert.Null(JsonObject.parse(text));
	}

	[Theory]
	[InlineData("0", 0.0)]
	[InlineData("-0.5", -0.5)]
	[InlineData("12.5e-1", 1.25)]
	[InlineData(" 1E+2 ", 100.0)]
	public void Parse_Numbers(string text, double expected) {
		Assert.Equal(expected, JsonObject.parse(text).number());
	}

	[Fact]
	public void Parse_StringEscapesAndArrayHoles() {
		Assert.Equal("a\"b\\c/\b\f\n\r\tA\u00e9", JsonObject.parse("\"a\\\"b\\\\c\\/\\b\\f\\n\\r\\t\\u0041\\u00E9\"").str());
		// Empty elements between commas become UNDEFINED, while a trailing comma adds nothing:
		// "[,,]" has 2 elements and "[1,]" has 1.
		var holes = JsonObject.parse("[,,]");
		Assert.Equal(2, holes.count());
		Assert.Equal(JsonValueType.UNDEFINED, holes[0].type);
		Assert.Equal(1, JsonObject.parse("[1,]").count());
		Assert.Equal(JsonValueType.UNDEFINED, JsonObject.parse("[undefined]")[0].type);
	}

	[Fact]
	public void Convert_MissingOrNullGivesDefault() {
		var o = JsonObject.parse("{\"n\":null}");
		// A JSON null and a missing key convert alike: value types give their default, nullable
		// types and references give null.
		foreach (var key in new[] { "n", "missing" }) {
			var v = o[key];
			Assert.Equal(0, v.convert<int>());
			Assert.Null(v.convert<int?>());
			Assert.Equal(0.0, v.convert<double>());
			Assert.False(v.convert<bool>());
			Assert.Null(v.convert<bool?>());
			Assert.Null(v.convert<string>());
			Assert.Equal(default(DateTime), v.convert<DateTime>());
			Assert.Null(v.convert<int[]>());
			Assert.Null(v.convert<Pos>());
		}
	}

	[Fact]
	public void Convert_PicksValueByTargetType() {
		var o = JsonObject.parse("{\"f\":-2.9,\"s\":\"txt\",\"b\":true,\"d\":\"2000-01-02T03:04:05Z\",\"a\":[1,,\"x\"]}");
		// A double converts to int by dropping the fraction toward zero (-2.9 to -2); true
		// converts to int 1 but to int? null, a non-empty string to bool true, and a number to
		// string null.
		Assert.Equal(-2, o["f"].convert<int>());
		Assert.Equal(-2.9, o["f"].convert<double?>());
		Assert.Equal(1, o["b"].convert<int>());
		Assert.Null(o["b"].convert<int?>());
		Assert.True(o["s"].convert<bool>());
		Assert.Null(o["f"].convert<string>());
		Assert.Equal(0, o["s"].convert<int>());
		Assert.Equal(new DateTime(2000, 1, 2, 3, 4, 5, DateTimeKind.Utc), o["d"].convert<DateTime?>().Value.ToUniversalTime());
		Assert.Null(o["s"].convert<DateTime?>());
		// The array hole and the string "x" both become 0 in an int array.
		Assert.Equal(new[] { 1, 0, 0 }, o["a"].convert<int[]>());
		Assert.Same(o["s"], o["s"].convert<JsonObject>());
	}

	[Fact]
	public void ToObject_FillsPublicFieldsOfClass() {
		// toObject fills every public field, so title, absent from the JSON, loses its "preset"
		// value and becomes null, while the property Prop keeps its 9 although the JSON has 5.
		var h = JsonObject.parse(HeroJson).toObject<Hero>();
		Assert.Equal("Rin", h.name);
		Assert.Equal(12, h.lv);
		Assert.Equal(3.5, h.hp);
		Assert.True(h.ok);
		Assert.Equal(new[] { 1, 2, 3 }, h.tags);
		Assert.Equal(-1, h.pos.x);
		Assert.Equal(200.0, h.pos.y);
		Assert.Null(h.title);
		Assert.Equal(9, h.Prop);
		Assert.Equal(200.0, JsonObject.parse(HeroJson)["pos"].toObject<Spot>().y);
	}

	[Fact]
	public void ToAnonymousObject_FillsPropertiesByName() {
		var o = JsonObject.parse(HeroJson);
		// Properties are matched by name; "gone" has no JSON field and keeps its template value 0.
		var r = o.toAnonymousObject(new { lv = 0, name = "", tags = (int[])null, gone = 1 });
		Assert.Equal(12, r.lv);
		Assert.Equal("Rin", r.name);
		Assert.Equal(new[] { 1, 2, 3 }, r.tags);
		Assert.Equal(0, r.gone);
	}

	[Fact]
	public void Stringify_BuiltObjectParsesBack() {
		var arr = new JsonObject(JsonValueType.ARRAY);
		arr.addElement(new JsonObject(1));
		arr.addElement(new JsonObject("two"));
		arr.addElement(new JsonObject(JsonValueType.NULL));
		var inner = new JsonObject();
		inner.addField("k", new JsonObject(false));
		var o = new JsonObject();
		o.addField("a", new JsonObject(1));
		o.addField("arr", arr);
		o.addField("in", inner);
		o.addField("e", new JsonObject(JsonValueType.ARRAY));
		// Adding "a" again replaces the first value and puts the key last, as the expected text
		// shows.
		o.addField("a", new JsonObject(2.5));
		o.addField("q\"\\", new JsonObject("a\tb\u0001\r\n"));
		Assert.Equal("{\"arr\":[1,\"two\",null],\"in\":{\"k\":false},\"e\":[],\"a\":2.5,\"q\\\"\\\\\":\"a\\tb\\u0001\\r\\n\"}", o.stringify());
		foreach (var text in new[] { o.stringify(), o.stringify(true, "\t") }) {
			var back = JsonObject.parse(text);
			Assert.Equal(2.5, back["a"].number());
			Assert.Equal("two", back["arr"][1].str());
			Assert.Equal(JsonValueType.NULL, back["arr"][2].type);
			Assert.False(back["in"]["k"].boolean());
			Assert.Equal(JsonValueType.BOOLEAN, back["in"]["k"].type);
			Assert.Equal(0, back["e"].count());
			Assert.Equal("a\tb\u0001\r\n", back["q\"\\"].str());
		}
	}

	[Fact]
	public void StringifyOfClass_ParsesBackToSameValues() {
		var h = new Hero { name = "Rin", title = "Night \"Owls\"\n", lv = 3, hp = 1.5, tags = new[] { 4, 5 }, pos = new Pos { x = 2, y = -0.25 }, Prop = 7 };
		// Stringify includes the property Prop (7 in the text) but not the const MaxLv.
		var text = JsonObject.stringify(h, true, "  ");
		var back = JsonObject.parse(text).toObject<Hero>();
		Assert.Equal("Rin", back.name);
		Assert.Equal(3, back.lv);
		Assert.Equal(1.5, back.hp);
		Assert.Null(back.ok);
		Assert.Equal(new[] { 4, 5 }, back.tags);
		Assert.Equal(-0.25, back.pos.y);
		Assert.Equal("Night \"Owls\"\n", back.title);
		Assert.Equal(7, JsonObject.parse(text)["Prop"].integer());
		Assert.Equal(JsonValueType.UNDEFINED, JsonObject.parse(text)["MaxLv"].type);
		// A float, a long and a decimal are written as plain numbers and the enum as its number,
		// Monday being 1.
		Assert.Equal("{\"f\":0.5,\"n\":7,\"d\":1,\"m\":1.5}", JsonObject.stringify(new { f = 0.5f, n = 7L, d = DayOfWeek.Monday, m = 1.5m }));
	}

	[Fact]
	public void Numbers_UseAPointInAnyCulture() {
		CultureInfo culture = CultureInfo.CurrentCulture;
		// de-DE uses a comma as decimal mark, so this checks that writing and parsing still use a
		// point.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			Assert.Equal("[2.5]", JsonObject.stringify(new[] { 2.5 }));
			Assert.Equal(1234.5, JsonObject.parse("1234.5").number());
		} finally {
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void AddToWrongKind_Throws() {
		Assert.Throws<JsonException>(() => new JsonObject(JsonValueType.ARRAY).addField("a", new JsonObject(1)));
		// A default JsonObject is an object, so adding an element to it throws, as adding a field
		// to an array does.
		Assert.Throws<JsonException>(() => new JsonObject().addElement(new JsonObject(1)));
	}
}
