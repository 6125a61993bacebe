/*
 * Holds one JSON value as a tagged node: the type property decides which of the name-keyed field
 * list, the element list, the string, the double or the bool is meaningful. parse walks a string
 * with one index shared by reference through parseValue, parseObject, parseArray, parseString and
 * parseNumber; each consumes characters, leaves the index just past its value and returns null on
 * malformed text. stringify walks the tree back to text recursively, passing the indentation down.
 * makeObject turns .NET values into trees by reflection. convert<T>, toObject<T> and
 * toAnonymousObject<T> turn trees back into .NET values, calling convert<T> again through
 * reflection for nested members. Lookups on missing keys, bad indexes or wrong types return
 * UNDEFINED or a default instead of throwing.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Reflection;

namespace JSON {
	//
	// JSON オブジェクト管理クラス
	//
	public class JsonObject {	
		//オブジェクトのキー
		private string name = string.Empty;
		//オブジェクトのフィールド一覧
		private List<JsonObject> fields;
		//配列の要素一覧
		private List<JsonObject> arr;
		//JSON オブジェクトの文字型
		private string strVal = string.Empty;
		//JSON オブジェクトの数値型
		private double nVal;
		//JSON オブジェクトの真偽型
		private bool boolVal;
		//
		//コンストラクタ(オブジェクト型)
		//
		public JsonObject() {
			// Only the field list is allocated and the element list stays null; every use of the
			// element list first checks that type is ARRAY.
			type = JsonValueType.OBJECT;
			fields = new List<JsonObject> ();
		}
		
		//
		//コンストラクタ(オブジェクト型、配列型、NULL型、Undefined型)
		//
		public JsonObject ( JsonValueType type ) {
			// Only types that carry no scalar value are accepted here; BOOLEAN, STRING and NUMBER
			// need a value and have their own constructors, so passing them throws JsonException.
			switch ( type ) {
			case JsonValueType.OBJECT:
				this.type = type;
				fields = new List<JsonObject> ();
				break;
			case JsonValueType.ARRAY:
				this.type = type;
				arr = new List<JsonObject> ();
				break;
			case JsonValueType.NULL:
				this.type = type;
				break;
			case JsonValueType.UNDEFINED:
				this.type = type;
				break;
			default:
				throw new JsonException ( "invalid type" );
			}
		}
		
		//
		//コンストラクタ(真偽型)
		//
		public JsonObject ( bool v ) {
			this.type = JsonValueType.BOOLEAN;
			this.boolVal = v;
		}
		
		//
		//コンストラクタ(文字型)
		//
		public JsonObject ( string v ) {
			this.type = JsonValueType.STRING;
			this.strVal = v;
		}
		
		//
		//コンストラクタ(数値型)
		//
		public JsonObject ( double v ) {
			this.type = JsonValueType.NUMBER;
			this.nVal = v;
		}

		/// <summary>
		/// コンストラクタ(数値型)
		/// </summary>
		public JsonObject ( int v ) {
			// The int is stored as a double; integer() truncates it back.
			this.type = JsonValueType.NUMBER;
			this.nVal = v;
		}

		/// <summary>
		/// コンストラクタ(DateTime)
		/// </summary>
		public JsonObject ( DateTime v ) {
			this.type = JsonValueType.STRING;
			// The value is shifted to UTC and written in the round-trip "O" format as a plain
			// STRING, which datetime() later reads back with DateTime.TryParse.
			this.strVal = v.ToUniversalTime().ToString("O");
		}

		///
		///JSON の文字列をパースして JSON オブジェクトを生成。
		///
		public static JsonObject parse( string json ) {
			//先頭要素の位置
			int idx = 0;
			//空白をとばす
			if (!skipSpace( json, ref idx ) ) {
				//黙示空白文字しか無い場合は失敗
				return null;
			}
			//現在位置の判定
			JsonObject root = null;
			// The first non-space character picks the parser. Example: for "  [1] ", skipSpace
			// moves idx to 2, parseArray consumes up to idx 5, and the trailing skipSpace finds
			// only a space and returns false, so the array is returned; "[1] x" fails because
			// non-space text remains.
			switch ( json[idx]) {
			case '{':
				//オブジェクト
				root = parseObject (json, ref idx );
				break;
			case '[':
				//配列
				root = parseArray (json, ref idx );
				break;
			default:
				//値
				root = parseValue (json, ref idx);
				break;
			}
			
			//読み込みに失敗した場合
			if ( root == null ) {
				return null;
			}
			//値の読み込みが終わったら、空白をスキップ
			if ( skipSpace ( json, ref idx ) ) {
				//空白以外の文字が残っていたら失敗
				return null;
			}
			
			//成功
			return root;
		}

		//静的メソッド
		public static string stringify<T>(T obj) {
			// Compact output: no newlines and an empty indent unit.
			return stringify ( obj, false, String.Empty );
		}

		public static string stringify<T>(T obj, bool bPretty, string tab)
		{
			// The .NET value is first converted to a tree, then written starting with an empty
			// current indent.
			return makeObject(obj).stringify ( bPretty, tab );
		}

		//
		//stringify : 指定した JSON オブジェクトを文字列化する。
		//
		public string stringify () {
			return stringify (false, string.Empty, string.Empty);		
		}
		
		/// <summary>
		/// tab is the indent unit added per nesting level when bPretty is true.
		/// </summary>
		public string stringify( bool bPretty, string tab ) {
			return stringify (bPretty, tab, string.Empty);
		}



		
		//
		//type プロパティ : JSON オブジェクトの型を数値で取得する。
		public JsonValueType type {
			// Only the constructors set type, so it always matches the storage they allocated.
			get;
			private set;
		}
		
		//
		//addField : 指定した JSON オブジェクトに新しいフィールドを追加する。
		// シノニム addProperty
		//
		public void addField( string name, JsonObject val ) {
			//現在のオブジェクトがオブジェクト型かを確認
			if ( type != JsonValueType.OBJECT ) {
				//オブジェクト型以外はエラー
				throw new JsonException ( "not object" );
			}
			
			//同名のフィールドが存在しないか確認
			int idx = fields.FindIndex ( f=> f.name == name );
			// A repeated name removes the old entry and appends the new one, so the field moves to
			// the end. Adding "a", "b", then "a" again gives the order b, a. In parsed text the
			// last duplicate key wins.
			if ( idx >= 0 ) {
				//存在した場合：既存の値を削除
				fields.RemoveAt ( idx );
			}
			
			//setter に渡された JSON オブジェクトをディープコピーして格納
			JsonObject newVal = null;
			// A new node is made because its name is set below; setting the name on val would
			// rename the caller's object. For OBJECT and ARRAY only the lists are new and hold the
			// same child instances, so later changes to a child show in both trees. addElement, by
			// contrast, stores its argument itself.
			switch ( val.type ) {
			case JsonValueType.STRING:
				newVal = new JsonObject ( val.strVal );
				break;
			case JsonValueType.NUMBER:
				newVal = new JsonObject ( val.nVal );
				break;
			case JsonValueType.OBJECT:
				newVal = new JsonObject ( val.type );
				val.fields.ForEach ( v => newVal.fields.Add(v) );
				break;
			case JsonValueType.ARRAY:
				newVal = new JsonObject( val.type );
				val.arr.ForEach ( v => newVal.arr.Add(v) );
				break;
			case JsonValueType.BOOLEAN:
				newVal = new JsonObject( val.boolVal );
				break;
			case JsonValueType.NULL:
				newVal = new JsonObject ( val.type );
				break;
			case JsonValueType.UNDEFINED:
				newVal = new JsonObject ( val.type );
				break;
			default:
				throw new JsonException ( "unknown type" );
			}
			//オブジェクトで保持するプロパティ名を付与
			newVal.name = name;
			//JSON オブジェクトに追加
			fields.Add( newVal );
		}
		
		//
		//addElement : 指定した JSON オブジェクトに新しい要素を追加する。
		//
		public void addElement ( JsonObject elem ) {
			//現在のオブジェクトが配列型かを確認
			if ( type != JsonValueType.ARRAY ) {
				//配列型以外はエラー
				throw new JsonException ( "not array" );
			}
			
			//配列に要素を追加
			arr.Add ( elem );
		}
		
		//
		//JSONObject[ string key ] : 指定したフィールドの値を取得する。
		//
		public JsonObject this[ string key ] {
			get {
				//指定したキーが存在するかを確認
				if ( type == JsonValueType.OBJECT ) {
					// addField keeps names unique, so Find meets at most one match. NULL and
					// UNDEFINED come back as new nodes. The other types return the stored child
					// itself, so changes made through it alter this tree. A missing key or a
					// non-object receiver yields UNDEFINED, so chains such as obj["a"]["b"] need
					// no null checks.
					JsonObject obj = fields.Find( f => f.name == key );
					if ( obj != null && obj.name == key  ) {
						//該当した場合
						switch ( obj.type ) {
						case JsonValueType.STRING:
						case JsonValueType.NUMBER:
						case JsonValueType.OBJECT:
						case JsonValueType.ARRAY:
						case JsonValueType.BOOLEAN:
							return obj;
						case JsonValueType.NULL:
							return new JsonObject( JsonValueType.NULL );
						case JsonValueType.UNDEFINED:
							return new JsonObject ( JsonValueType.UNDEFINED );
						}
					}
				}
					//定義されていないキーを参照
					return new JsonObject(JsonValueType.UNDEFINED);
			}
		}
		
		//
		//JSONObject[ int idx ] : 指定した添字の配列要素の値を取得する。
		//
		public JsonObject this[ int idx ] {
			get {
				// Out-of-range indexes and non-array receivers yield UNDEFINED. With three
				// elements, both 3 and -1 give UNDEFINED.
				if ( type == JsonValueType.ARRAY && 0 <= idx && idx < arr.Count ) {
					return arr[ idx ];
				} else {
					//要素数外参照
					return new JsonObject ( JsonValueType.UNDEFINED );
				}
			}
		}
		
		//
		//isValid : 指定した JSON オブジェクトが有効な値を持っているか検査する。
		//
		public static bool isValid( JsonObject obj ) {
			// Only NULL and UNDEFINED count as absent; convert<T> and toObject<T> use this test to
			// choose between converting and defaulting.
			switch ( obj.type ) {
			case JsonValueType.NULL:
			case JsonValueType.UNDEFINED:
				return false;
			default:
				return true;
			}
		}
		
		//
		//number : JSON オブジェクトに格納されている値を数値型で取り出す。
		//
		public double number () {
			// Strings and containers give 0 and are not parsed; true gives 1.
			switch ( type ) {
			case JsonValueType.BOOLEAN:
				return boolVal ? 1 : 0;
			case JsonValueType.NUMBER:
				return nVal;
			default:
				return 0;
			}
		}

		/// <summary>
		/// The cast truncates toward zero: 2.9 gives 2 and -2.9 gives -2.
		/// </summary>
		public int integer()
		{
			switch (type)
			{
			case JsonValueType.BOOLEAN:
				return boolVal ? 1 : 0;
			case JsonValueType.NUMBER:
				return (int)nVal;
			default:
				return 0;
			}
		}

		//
		//str : JSON オブジェクトに格納されている値を文字型で取り出す。
		//	指定したオブジェクトが文字型では無い場合は常に null が返却される。
		//
		public string str () {
			// A string value is returned as stored; every other type gives null.
			return ( type == JsonValueType.STRING ) ? strVal : null;
		}
		
		//
		//boolean : JSON オブジェクトに格納されている値を真偽型で取り出す。
		//
		public bool boolean () {
			// Every type except BOOLEAN, NULL and UNDEFINED gives true, including the number 0, an
			// empty string and an empty object.
			switch ( type ) {
			case JsonValueType.BOOLEAN:
				return boolVal;
			case JsonValueType.NULL:
				return false;
			case JsonValueType.UNDEFINED:
				return false;
			default:
				//真偽値ではない文字列は true を返却する。
				return true;
			}
		}

		/// <summary>
		/// datetime : JSON オブジェクトに格納されている値を日時型で取りだす。
		///		指定したオブジェクトが文字型で無い場合や文字列が日時型では無い場合はnullが返却される。
		/// </summary>
		public DateTime? datetime(){
			// Non-strings give null through str(). DateTime.TryParse with no culture argument uses
			// the current culture.
			string str = this.str ();
			DateTime dt;
			if( str != null && DateTime.TryParse(str, out dt)) {
				return dt;
			}

			//変換失敗
			return null;
		}

		//
		//count : 指定した JSON オブジェクトが保持する配列の要素数を取得
		//
		public int count () {
			// Non-arrays report 0, so loops bounded by count() run no times on them.
			return ( type == JsonValueType.ARRAY ) ? arr.Count : 0;
		}
		
		//
		//convert<T> : JSON オブジェクトに格納されている値を指定した型で取り出す。
		//
		public T convert<T> () {
			// NULL and UNDEFINED become default(T): null for references and nullables, 0 or false
			// for plain value types.
			if ( ! isValid ( this ) ) {
				//無効な値はデフォルト値を返却する
				return default(T);
			}

			// The branches are tested in order on the exact requested type. A type matched by none
			// of them and not an array is filled field by field through toObject<T>, which is
			// reached through reflection because this method has no new() constraint. GetMethod by
			// name here and below requires convert and toObject to have no overloads.
			Type vType = typeof(T);
			if( vType == typeof(JsonObject) ) {
				//自分の型と一緒ならそのまま返す
				return (T)Convert.ChangeType( this, vType );
			}else if ( vType == typeof(int) ) {
				//INT32型の場合
				return ( T )Convert.ChangeType ( integer(), vType );
			} else if ( vType == typeof(int?) ) {
				//INT32型(Nullable)の場合
				if( type != JsonValueType.NUMBER ) {
					// Booleans, strings and containers give null here, while the int branch maps
					// them through integer() to 1 or 0. Example: true gives 1 as int but null as
					// int?.
					return default(T);
				}
				int? v = this.integer();
				return (v.HasValue) ? (T)Convert.ChangeType ( v, (Nullable.GetUnderlyingType(vType) ?? vType) ) : default(T);
			} else if ( vType == typeof(double) ) {
				//FLOAT64型の場合
				return ( T )Convert.ChangeType ( number(), vType );
			} else if ( vType == typeof(double?) ) {
				//FLOAT64型(Nullable)の場合
				if( type != JsonValueType.NUMBER ) {
					// As with int?, only NUMBER values produce a result; true gives null here but
					// 1 as double.
					return default(T);
				}
				double? v = this.number();
				return (v.HasValue) ? (T)Convert.ChangeType ( v, (Nullable.GetUnderlyingType(vType) ?? vType) ) : default(T);
			} else if ( vType == typeof(bool) ) {
				//BOOL型の場合
				return ( T )Convert.ChangeType ( boolean (), vType );
			} else if ( vType == typeof(bool?) ) {
				//BOOL型の場合
				switch( type ) {
				case JsonValueType.NULL:
				case JsonValueType.UNDEFINED:
					return default(T);
				// Every remaining type goes through boolean(), so a string or a number gives true.
				default:
				{
					bool? v = this.boolean();
					return (v.HasValue) ? (T)Convert.ChangeType ( v, (Nullable.GetUnderlyingType(vType) ?? vType) ) : default(T);
				}
				}
			} else if ( vType == typeof(string) ) {
				//文字列型
				return ( T )Convert.ChangeType ( str (), vType );
			} else if ( vType == typeof(DateTime) ) {
				//日時型
				var value = datetime ();
				// A non-string or unparseable value yields default(DateTime) instead of throwing.
				return ( T )Convert.ChangeType ( value.GetValueOrDefault(), vType );
            } else if ( vType == typeof(DateTime?) ) {
				//日時型
				var value = datetime ();
				// A failed parse gives null here.
				return (value.HasValue) ? (T)Convert.ChangeType( value, (Nullable.GetUnderlyingType(vType) ?? vType)) : default(T);
			} else if ( vType.IsArray ) {
				//配列
				if( type != JsonValueType.ARRAY ) {
					return default(T);
				}
				
				//配列型オブジェクトに変換
				Array arrayObj = null;
				// The element type is known only at run time, so each element is converted by
				// invoking convert<elemType> on this[i] through reflection; nested arrays recurse
				// the same way. Holes parsed from "[1,,2]" are UNDEFINED and become the element
				// default, giving {1, 0, 2} for int[].
				Type elemType = vType.GetElementType ();
				arrayObj = System.Array.CreateInstance ( elemType, this.count () );
				for ( int i = 0; i < arrayObj.Length; i ++ ) {
					arrayObj.SetValue ( typeof(JsonObject).GetMethod ( "convert" )
					                   .MakeGenericMethod(new Type[]{ elemType } )
					                   .Invoke ( this[i], null),
					                   i
					                   );
				}
				return ( T )Convert.ChangeType ( arrayObj, vType );
			} else {
				//自作クラス
				return ( T )Convert.ChangeType ( typeof(JsonObject).GetMethod ( "toObject" )
				                                .MakeGenericMethod ( new Type[] {vType} )
				                                .Invoke ( this, null)
				                                ,vType
				                                );
			}
		}

		///
		///toObject<T> : JSON オブジェクトからクラスのインスタンスを生成する。
		/// float, double　で無い場合、null許容値型として宣言すること。
		///
		public T toObject<T>() where T : new() {
			// Only public instance fields are read from the JSON; properties are not assigned
			// here.
			FieldInfo[] fields = typeof(T).GetFields (BindingFlags.Public | BindingFlags.Instance);
			// Boxed once, so the fields of a struct are set on the copy that is returned.
			object instance = default(T);

			//生成　struct型、class型のどちらにも対応
			instance = (instance != null) ? instance : new T ();
			// Each field is looked up by its name. A missing key or a JSON null sets the field to
			// its type's default, which is 0 for value types (null for nullables) and null for
			// references. This overwrites whatever new T() set.
			foreach (FieldInfo field in fields) {
				JsonObject jsonVal = this [field.Name];
				if (JsonObject.isValid (jsonVal)) {
					//フィールド名に対応する有効な値がある場合は、フィールドと値を対応づける。
					field.SetValue (instance, typeof(JsonObject).GetMethod ("convert")
					                .MakeGenericMethod (new Type[]{ field.FieldType })
					                .Invoke (jsonVal, null));
				} else {
					//有効な値が無い場合は型のデフォルト値を設定
					if (field.FieldType.IsValueType) {
						field.SetValue (instance, Activator.CreateInstance (field.FieldType));
					} else {
						field.SetValue (instance, null);
					}
				}
			}
			// For a struct this unboxes the copy whose fields were set above.
			return (T)instance;
		}
		
		//
		//toAnonymousObject<T> : JSON オブジェクトから匿名クラスのインスタンスを生成する。
		// 値を無視して良い。
		// 使い方
		// var dummy = new {foo = 1, bar = "baz"};
		// var newobject = jsonobj.toAnonymousObject ( dummy );
		//
		public T toAnonymousObject<T> ( T ignored ) {
			// The argument object is used only for its runtime type. Anonymous-type properties are
			// read-only, so one converted value per property is built and passed to the
			// constructor. Keys missing from the JSON convert to the property type's default.
			PropertyInfo[] props = ignored.GetType ().GetProperties ();
			object[] args = new object[props.Length];
			for ( int i = 0; i < props.Length; i ++ ) {
				JsonObject val = this[ props[i].Name ];
				args[ i ] = typeof(JsonObject).GetMethod ( "convert" )
					.MakeGenericMethod ( new Type[]{props[i].PropertyType} )
						.Invoke ( val, null);
			}
			return ( T )Activator.CreateInstance ( ignored.GetType (), args );
		}

		//
		//以下、private メソッド
		//
		//
		//parseObject : JSON オブジェクトのパースを行う。
		//
		private static JsonObject parseObject ( string json, ref int idx ) {
			//開き波括弧を検出
			idx ++;
			// idx starts on the '{'. Text that ends after it fails.
			if ( !skipSpace ( json, ref idx ) ) {
				//黙示空白文字以外が無ければエラー
				return null;
			}
			
			JsonObject obj = new JsonObject ( JsonValueType.OBJECT );
			// Running out of text without a closing '}', as in "{\"a\":1,", ends the loop and
			// fails.
			for ( ; idx < json.Length; ) {
				// A '}' here closes an empty object or follows a trailing comma, so "{\"a\":1,}"
				// is accepted. A comma here means an empty slot, which is rejected.
				switch ( json[idx] ) {
				case '}':
					//閉じ波括弧を検出したら終了
					idx ++;
					return obj;
				case ',':
					//波括弧直下で,が現れたらエラー
					return null;
				}
				
				//オブジェクトのキー
				JsonObject key = parseString ( json, ref idx );
				// Keys must be quoted and non-empty; {"":1} and {a:1} both fail.
				if ( key == null || string.IsNullOrEmpty ( key.strVal ) ) {
					//キーが無かったりキーが空文字列だったらエラー
					return null;
				}
				
				//空白をスキップしたあとにコロンが現れるはず
				if ( !skipSpace ( json, ref idx ) || json[idx] != ':' ) { 
					//空白文字以外無かったらエラー
					//空白文字をスキップしてコロン以外が現れたらエラー
					return null;
				}
				
				//コロンを跨ぐ
				idx ++;
				// Text ending right after the colon fails.
				if ( !skipSpace ( json, ref idx ) ) {
					//空白文字以外無かったらエラー
					return null;
				}
				
				//オブジェクトのフィールド値
				JsonObject fval = parseValue ( json, ref idx );
				//パースに失敗したらそこで終了
				if ( fval == null ) {
					return null;
				}
				
				//フィールドにキーと値の一組をを追加
				obj.addField ( key.strVal, fval );
				if ( !skipSpace ( json, ref idx ) ) {
					// Text ending right after a value is an error.
					return null;
				}
				
				// After a value only '}' or ',' may follow. On '}' the loop top closes the object.
				// After ',' skipSpace may reach the end, and the loop then exits.
				switch ( json[idx] ) {
				case '}':
					break;
				case ',':
					//デリミタを跨ぐ
					idx ++;
					//デリミタの直後に無駄な空白があれば飛ばす
					skipSpace ( json, ref idx );
					break;
				default:
					//不正な文字を検出したらエラー
					return null;
				}
			}
			//空白文字以外ないとはエラー
			return null;
		}
		
		//
		//parseArray : 配列型のJSON オブジェクトのパースを行う。
		//
		private static JsonObject parseArray ( string json, ref int idx ) {
			//開き四角括弧を検出
			idx ++;
			if ( !skipSpace ( json, ref idx ) ) {
				//黙示空白文字以外が無ければエラー
				return null;
			}
			
			// Each iteration handles one slot: a close bracket, an empty slot or a value with its
			// separator.
			JsonObject obj = new JsonObject ( JsonValueType.ARRAY );
			for ( ; idx < json.Length; ) {
				switch ( json[idx] ) {
				case ']':
					//閉じ四角括弧を検出したら終了
					idx ++;
					return obj;
				case ',':
						// [,,,,]や[1,2,]の対応のため。
					{
						// A comma at an element position adds UNDEFINED. "[1,,2]" gives 1,
						// UNDEFINED, 2, and "[,]" gives one UNDEFINED. A single trailing comma
						// before ']' adds nothing, so "[1,2,]" has two elements.
						obj.addElement ( new JsonObject ( JsonValueType.UNDEFINED ) );
						//デリミタを跨ぐ
						idx ++;
						//デリミタの直後に無駄な空白があれば飛ばす
						skipSpace ( json, ref idx );
					}
					break;
				default:
				{
					//配列要素値
					JsonObject elem = parseValue ( json, ref idx );
					if ( elem == null ) {
						//パースに失敗したらそこで終了
						return null;
					}
					// skipSpace returning true guarantees json[idx] exists for the switch below.
					if ( !skipSpace ( json, ref idx ) ) {
						return null;
					}
					
					//配列要素に値を追加
					obj.addElement ( elem );
				
					// As with objects, the text must continue after an element; "[1" with nothing
					// after returns null.
					switch ( json[idx] ) {
					case ']':
						break;
					case ',':
						//デリミタを跨ぐ
						idx ++;
						//デリミタの直後に無駄な空白があれば飛ばす
						skipSpace ( json, ref idx );
						break;
					default:
						//不正な文字を検出したらエラー
						return null;
					}
				}
					break;
				}
			}
			//空白文字以外ないとはエラー
			return null;
		}
		
		//
		//parseValue : JSON オブジェクトの値を取得
		//
		private static JsonObject parseValue ( string json, ref int idx ) {
			// The first character chooses the kind of value; anything not matched by a case is
			// tried as a number.
			if ( !skipSpace ( json, ref idx ) ) {
				//空白以外の文字が無かったらエラー
				return null;
			}
			
			//現在の文字は値のはじめ"{ [ true false null数値"
			switch ( json[idx] ) {
			case '"':
				//文字列
				return parseString ( json, ref idx );
			case '{':
				//オブジェクト
				return parseObject ( json, ref idx );
			case '[':
				//配列
				return parseArray ( json, ref idx );
			case 't':
				//true
				if ( string.CompareOrdinal ( json, idx, "true", 0, 4 ) == 0 ) {
					idx += 4;
					return new JsonObject ( true );
				} else {
					return null;
				}
			case 'f':
				//false
				if ( string.CompareOrdinal ( json, idx, "false", 0, 5 ) == 0 ) {
					idx += 5;
					return new JsonObject ( false );
				} else {
					return null;
				}
			case 'n':
				//null
				if ( string.CompareOrdinal ( json, idx, "null", 0, 4 ) == 0 ) {
					idx += 4;
					return new JsonObject ( JsonValueType.NULL );
				} else {
					return null;
				}
			case 'u':
				//undefined
				if ( string.CompareOrdinal ( json, idx, "undefined", 0, 9 ) == 0 ) {
					idx += 9;
					return new JsonObject ( JsonValueType.UNDEFINED );
				} else {
					return null;
				}
			}
			//数値
			return parseNumber ( json, ref idx );
		}
		
		//
		//parseString : 文字列型のJSON オブジェクトのパースを行う。
		//	Unicode, Escape シーケンスをサポート。
		//
		private static JsonObject parseString ( string json, ref int idx ) {
			//引用符を見つける
			if ( !skipSpace ( json, ref idx ) || json[idx] != '"' ) {
				//内容が無ければエラー
				//"以外があればエラー
				return null;
			}
			//引用符を跨ぐ
			idx ++;
			
			//文字列の構築を開始
			string str = string.Empty;
			// Characters are appended one at a time until an unescaped quote. Reaching the end of
			// the text first gives null.
			for ( ; idx < json.Length; ) {
				switch ( json[idx] ) {
				case '"':
					//文字列終端を検出
					idx ++;
					return new JsonObject ( str );
				case '\\':
					//EscStr の開始
					idx++;
					// A backslash as the last character fails.
					if ( idx >= json.Length ) {
						//Escape させる文字がなければエラー
						return null;
					}
					switch ( json[idx] ) {
					case '"':
						idx ++;
						str += '"';
						break;
					case '\\':
						idx ++;
						str += '\\';
						break;
					case '/':
						idx ++;
						str += '/';
						break;
					case 'b':
						idx ++;
						str += '\b';
						break;
					case 'f':
						idx ++;
						str += '\f';
						break;
					case 'n':
						idx ++;
						str += '\n';
						break;
					case 'r':
						idx ++;
						str += '\r';
						break;
					case 't':
						idx ++;
						str += '\t';
						break;
					case 'u':
					{
						//この処理は遅い！
						//ユニコード文字
						idx ++;
						//文字が足りない場合
						if ( idx + 3 >= json.Length ) {
							return null;
						}
						
						string hex = string.Empty
							+ json[ idx ]
							+ json [ idx +1 ]
							+ json [ idx +2 ]
							+ json [ idx +3 ]
							;
						idx += 4;
						
						//文字を16進数値として読み取れるか
						int val;
						if ( ! int.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out val )) {
							return null;
						}
						// The value becomes one UTF-16 code unit; a surrogate pair arrives as two
						// escapes appended one after the other.
						str += System.Convert.ToChar ( val);
					}
						break;
					default:
						//不正な Escape
						return null;
					}
					break;
				default:
					//文字列加算
					str += json[idx];
					idx ++;
					break;
				}
			}
			//文字列終端が見つからない場合はエラー
			return null;
		}
		
		//
		//parseNumber : 数値型のJSON オブジェクトのパースを行う。
		//1から9の少なくとも一つの数字、非数字まで原始的にパースしていくような感じ。
		//
		private static JsonObject parseNumber ( string json, ref int idx ) {
			// Text is gathered by the checks below, then handed to double.TryParse with the
			// invariant culture; a failed parse gives null.
			Func<string, JsonObject> parseNumberFunc = (string s) => {
				double tmp;
				// Read with the invariant culture, whose decimal point is ".".
				return double.TryParse(s, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out tmp)? new JsonObject(tmp) : null;
			};

			if ( !skipSpace ( json, ref idx ) ) {
				//空白以外の文字が無かったらエラー
				return null;
			}
					
			//数値定数の構築を開始
			string nval = string.Empty;
			
			//マイナス
			if ( json[idx] == '-' ) {
				// A '-' alone, or one followed by a non-digit, fails at the digit check below.
				nval += '-';
				idx++;
			}
			
			//整数部
			if ( idx>= json.Length || ! char.IsDigit ( json, idx ) ) {
				//数字が無い場合
				return null;
			}
			nval += json[idx];
			// A leading '0' is taken alone, so "012" reads 0 and stops at '1'. The caller then
			// finds '1' where a separator or the end was expected and fails.
			if ( json[idx] != '0' ) {
				//先頭の文字を得る
				//先頭が0の場合は終了。
				//0以外の場合は、数字が現れなくなるまで続ける
				idx ++;
				while ( idx < json.Length && char.IsDigit ( json, idx ) ) {
					nval += json[idx];
					idx ++;
				}
			} else {
				idx ++;
			}
			
			//ピリオドの有無を確認
			if ( idx >= json.Length ) {
				//終端に付いたら終了
				return parseNumberFunc.Invoke ( nval );
			}
			
			//floatまで受け付ける。
			if ( json[ idx ] == '.' ) {
				//ピリオドを見つけたら、数字が現れなくなるまで続ける
				nval += json[idx];
				idx ++;
				
				//少なくとも1文字の数値が必要
				if ( idx >= json.Length || !char.IsDigit( json[ idx ] ) ) {
					// A point needs a following digit: "1." fails. ".5" never reaches here,
					// because a leading point fails the digit check.
					return null;
				}
				
				while ( idx < json.Length && char.IsDigit ( json, idx ) ) {
					nval += json[idx];
					idx ++;
				}
			}
			
			//終端に付いたら終了
			if ( idx >= json.Length ) {
				return parseNumberFunc.Invoke ( nval );
			}
			
			//指数部
			if ( json[ idx ] == 'e' || json[ idx ] == 'E' ) {
				nval += json[ idx ];
				idx ++;
				
				// Text ending in "1e" or "1e+" has no exponent digit and fails.
				if ( idx < json.Length && ( json[ idx ] == '+' || json[ idx ] == '-' ) ) {
					nval += json[ idx ];
					idx ++;
				}
				
				//少なくとも1文字の数値が必要
				if ( idx >= json.Length || !char.IsDigit( json[ idx ] ) ) {
					// Example: "-12.5e+3" collects every character and parses to -12500.
					return null;
				}
				
				while ( idx < json.Length && char.IsDigit ( json, idx ) ) {
					nval += json[idx];
					idx ++;
				}
			}
			return parseNumberFunc.Invoke ( nval );
		}
		
		//
		//skipSpace : 空白文字をスキップする
		//
		private static bool skipSpace ( string json, ref int idx ) {
			//引数で渡された idx から引数で渡された json をすすめて、空白以外の文字が見つかったら true を返却する。
			//最後まで空白文字しか無かった場合は false を返却する。
			for ( ; idx < json.Length; ) {
				// Char.IsWhiteSpace also accepts Unicode spaces beyond the four JSON ones. A true
				// result leaves idx on a non-space character, so callers may read json[idx]; false
				// leaves idx at the end.
				if ( Char.IsWhiteSpace ( json[ idx ] ) ) {
					idx ++;
				}else {
					return true;
				}
			}
			return false;
		}

		//stringify : 指定した JSON オブジェクトを文字列化する。
		//引数で渡す pretty が true の場合フォーマッティングする。
		//引数で渡す tab はフォーマッティング時のインデントディメンション
		private string stringify(bool bPretty, string tab, string curIndent) {
			// Scalars are written directly; containers recurse with the current indent.
			switch (type) {
			case JsonValueType.STRING:
				return string.Format ("\"{0}\"", escape ( strVal ));
			case JsonValueType.NUMBER:
				// Written with the invariant culture, so the decimal point is "." on every device.
				return string.Format (System.Globalization.CultureInfo.InvariantCulture, "{0}", nVal);
			case JsonValueType.OBJECT:
				return stringifyObject ( bPretty, tab, curIndent );
			case JsonValueType.ARRAY:
				return stringifyArray ( bPretty, tab, curIndent );
			case JsonValueType.BOOLEAN:
				return boolVal ? "true" : "false";
			case JsonValueType.NULL:
				return "null";
			case JsonValueType.UNDEFINED:
				// "undefined" is not standard JSON, but parseValue in this class reads it back.
				return "undefined";
			default:
				throw new JsonException ( "unknown type" );
			}
		}

		//escape : writes s so that parseString reads it back
		private static string escape ( string s ) {
			StringBuilder sb = new StringBuilder ();
			foreach ( char c in s ) {
				switch ( c ) {
				case '"':
					sb.Append ( "\\\"" );
					break;
				case '\\':
					sb.Append ( "\\\\" );
					break;
				case '\n':
					sb.Append ( "\\n" );
					break;
				case '\r':
					sb.Append ( "\\r" );
					break;
				case '\t':
					sb.Append ( "\\t" );
					break;
				default:
					if ( c < ' ' ) {
						sb.AppendFormat ( "\\u{0:x4}", (int)c );
					}else {
						sb.Append ( c );
					}
					break;
				}
			}
			return sb.ToString ();
		}

		private string stringifyObject(bool bPretty, string tab, string curIndent)
		{
			// An empty object writes "{}" even when pretty output is requested.
			if (fields.Count < 1) {
				//空なら空の波括弧を返す
				return "{}";
			}

			StringBuilder sb = new StringBuilder();
			if (bPretty) {
				sb.Append ("{");
				sb.Append (Environment.NewLine);
			}else {
				sb.Append ("{");
			}

			bool bFirst = true;
			fields.ForEach (f => {
				if (bPretty) {
					//フィールドをフォーマットして追加
					if (!bFirst) {
						sb.Append (",");
						sb.Append (Environment.NewLine);
					}
					sb.Append (curIndent);
					sb.Append (tab);
					// Pretty output puts " : " after the key and compact output ":". The child
					// value starts on the key's line.
					sb.AppendFormat ("\"{0}\" : ", escape ( f.name ));
				}else {
					//非フォーマットで追加
					if (!bFirst) {
						sb.Append (",");
					}
					sb.AppendFormat ("\"{0}\":", escape ( f.name ));
				}
				// The child gets curIndent + tab, so its closing brace lines up with its key. With
				// tab "  ", {"a":[1]} prints "{", then "  \"a\" : [", then "    1" at four spaces,
				// then "  ]", then "}".
				sb.Append (f.stringify ( bPretty, tab, curIndent + tab ));
				bFirst = false;
			});

			if (bPretty) {
				sb.Append (Environment.NewLine);
				sb.Append (curIndent);
				sb.Append ("}");
			}else {
				sb.Append ("}");
			}
			return sb.ToString ();
		}

		private string stringifyArray(bool bPretty, string tab, string curIndent)
		{
			// An empty array writes "[]" in both modes.
			if (arr.Count < 1) {
				//空なら空の四角括弧を返す
				return "[]";
			}
			
			StringBuilder sb = new StringBuilder();
			if (bPretty) {
				sb.Append ("[");
				sb.Append (Environment.NewLine);
			}else {
				sb.Append ("[");
			}
			
			bool bFirst = true;
			arr.ForEach (o => {
				if (bPretty) {
					//フィールドをフォーマットして追加
					if (!bFirst) {
						sb.Append (",");
						sb.Append (Environment.NewLine);
					}
					sb.Append (curIndent);
					sb.Append (tab);
					// In pretty mode each element starts on its own line, one tab deeper than the
					// current indent.
					sb.Append (o.stringify ( bPretty, tab, curIndent + tab ));
				}else {
					//非フォーマットで追加
					if (!bFirst) {
						sb.Append (",");
					}
					sb.Append (o.stringify ( bPretty, tab, curIndent + tab ));
				}
				bFirst = false;
			});
			
			if (bPretty) {
				sb.Append (Environment.NewLine);
				sb.Append (curIndent);
				sb.Append ("]");
			}else {
				sb.Append ("]");
			}
			return sb.ToString ();
		}

		/// <summary>
		/// Dispatch uses the runtime type, so boxed values and array elements typed as object still
		/// map to their real kinds.
		/// </summary>
		private static JsonObject makeObject<T> (T obj)
		{
			//型推論で値を代入
			if (obj == null) {
				return new JsonObject (JsonValueType.NULL);
			} 

			Type type = obj.GetType ();
			// Numbers, enums, bool, string and DateTime map to scalars; other types become objects
			// of their public instance members.
			if (type == typeof(int)) {
				return new JsonObject ((int)Convert.ChangeType(obj, type));
			}else if (type == typeof(double)) {
				return new JsonObject ((double)Convert.ChangeType(obj, type));
			} else if (type.IsEnum || type == typeof(decimal) || (type.IsPrimitive && type != typeof(bool) && type != typeof(char))) {
				return new JsonObject (Convert.ToDouble(obj));
			} else if (type == typeof(bool)) {
				return new JsonObject ((bool)Convert.ChangeType(obj, type));
			} else if (type == typeof(string)) {
				return new JsonObject ((string)Convert.ChangeType(obj, type));
			} else if (type == typeof(DateTime)) {
				return new JsonObject ((DateTime)Convert.ChangeType(obj, type));
			} else if (type.IsArray) {
				// foreach visits every element, so a multi-dimensional array comes out as one flat
				// list.
				Array arrayObj = (Array)(System.Object)obj;
				JsonObject ret = new JsonObject ( JsonValueType.ARRAY );
				foreach (object o in arrayObj) {
					ret.addElement( makeObject( o ) );
				}
				return ret;
			} else {
				// Public instance fields are written first, then public properties, each converted
				// recursively. A property sharing a field's name replaces it through addField.
				JsonObject ret = new JsonObject ();
				FieldInfo[] fields = type.GetFields (BindingFlags.Public | BindingFlags.Instance);
				foreach (FieldInfo field in fields) {
					ret.addField( field.Name, makeObject ( field.GetValue( obj ) ) );
				}
				PropertyInfo[] props = type.GetProperties (BindingFlags.Public | BindingFlags.Instance);
				foreach (PropertyInfo prop in props) {
					ret.addField( prop.Name, makeObject( prop.GetValue(obj, null) ) );
				}
				return ret;
			}
		}
	}
}
