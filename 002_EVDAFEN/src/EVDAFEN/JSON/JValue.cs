/*
 * Holds one JSON value as a type tag plus a boxed payload, and converts between JSON text and
 * trees of such values. Decode reads tokens from a TextTokenizer by recursive descent. DecodeValue
 * dispatches on the first token and recurses into itself for array and object members and into
 * DecodeString for quoted text. Encode goes the other way: EncodeInto recurses over containers,
 * and EncodeString escapes text into one SourceStringBuilder. Accessors, mutators and implicit
 * casts let callers build and read trees; a mismatched kind either throws
 * InvalidOperationException or falls back to a default.
 */
using System.Text;
using System;
using System.Collections.Generic;

namespace EVDAFEN.JSON
{
#pragma warning disable 660, 661	// lack of getHashCode and operator overloads are ok
	
	public class JValue
	{
		public enum Type { String, Number, Object, Array, True, False, Null };
		
		public enum EncodeMode { Compact, Verbose };
		
		private Type _type;
		/// <summary>
		/// Holds a string, a boxed double, a Dictionary for objects or a List for arrays. It stays
		/// null for True, False and Null, and every number is widened to double before it lands
		/// here.
		/// </summary>
		private object _value;
		
		public JValue(string pString) { this._value = pString; _type = Type.String; }
		/// <summary>
		/// Widening keeps the float's binary value, so 1.1f is stored as about 1.100000023841858,
		/// and that is what the number casts later return.
		/// </summary>
		public JValue(float pNumber) { this._value = (double)pNumber; _type = Type.Number; }
		public JValue(double pNumber) { this._value = pNumber; _type = Type.Number; }
		
		public JValue(Dictionary<string,JValue> pObject)
		{
			this._value = pObject;
			_type = Type.Object;
		}
		
		public JValue(List<JValue> pObject)
		{
			this._value = pObject;
			_type = Type.Array;
		}
		
		public JValue(bool pValue) { _type = pValue ? Type.True : Type.False; }
		public JValue() { _type = Type.Null; }
		
		/// <summary>
		/// Matches only the exact runtime types null, int, float, double, bool and string. A boxed
		/// long or decimal, a List or a Dictionary reaches the ArgumentException branch, so use the
		/// typed constructors for arrays and objects.
		/// </summary>
		public JValue(object pObject)
		{
			_value = pObject;
			
			if (pObject == null) 
				_type = Type.Null;
			else if (pObject.GetType() == typeof(int) || pObject.GetType() == typeof(float) || pObject.GetType() == typeof(double))
			{
				_type = Type.Number;
				_value = System.Convert.ToDouble(_value);
			}
			else if (pObject.GetType() == typeof(bool))
			{
				_type = ((bool)pObject) ? Type.True : Type.False;
				_value = null;
			}
			else if (pObject.GetType() == typeof(string))
			{
				_type = Type.String;
			}
			else
			{
				throw new System.ArgumentException("Invalid object type");
			}
		}
	
		// Decodes a string to a nested hierarchy of JSONValue objects using standard JSON conventions
		// Throws a FormatException if invalid json is passed.
		public static JValue Decode(string pString)
		{
			// The tokenizer is the only state of a decode and is shared down the whole recursion,
			// so each nested call resumes where the previous one stopped.
			var tokenizer = new TextTokenizer(pString);
			return DecodeValue(tokenizer);
		}
		
		protected static void ThrowError(TextTokenizer pTokenizer, string pMessage)
		{
			throw new System.FormatException(pMessage + " near \"" + pTokenizer.NearContext + "\"");
		}
		
		/// <summary>
		/// Consumes one value's tokens, starting with the token that opens it, and leaves the
		/// tokenizer just past that value so the caller can read the following comma or closing
		/// bracket.
		/// </summary>
		protected static JValue DecodeValue(TextTokenizer pTokenizer)
		{
			string token = pTokenizer.TakeToken();
		
			if (token == "true")
			{
				return new JValue(true);
			}
			else if (token == "false")
			{
				return new JValue(false);
			}
			else if (token == "null")
			{
				return new JValue();
			}
			else if (token == "-" || StringUtility.IsNumeric(token))
			{
				// A number arrives as several tokens and is rebuilt as text: sign, digits,
				// optional '.' and fraction, optional 'e' with sign and exponent. For -1.5e+3 the
				// pieces -, 1, ., 5, e, +, 3 join to "-1.5e+3", which parses to -1500.
				string number = token;
				if (token == "-")
					number += pTokenizer.TakeToken();
			
				if (pTokenizer.PeekToken() == ".")
				{
					number += pTokenizer.TakeToken();
					number += pTokenizer.TakeToken();
				}
			
				if (pTokenizer.PeekToken().ToLower() == "e")
				{
					number += pTokenizer.TakeToken();
					token = pTokenizer.TakeToken();
					number += token;
				
					// Optional + or -. Watch the logic here as it will fall through to TakePunctuation which should throw the exception.
					if (token == "+" || token == "-")
						number += pTokenizer.TakeToken();
				}
			
				// InvariantCulture keeps '.' as the decimal point whatever the device locale is,
				// so under a comma locale 1.5 is not read as 15.
				return new JValue(double.Parse(number, System.Globalization.CultureInfo.InvariantCulture));
			}
			else if (token == "\"")
			{
				return new JValue(DecodeString(pTokenizer));
			}
			else if (token == "{")
			{
				var batch = new Dictionary<string, JValue>();
			
				// check to see if this is an empty object {}. Note PeekToken advances past whitespace.
				if (pTokenizer.PeekToken() == "}")
				{
					pTokenizer.TakeToken();	// advance past the }
				}
				else
				{
					// Each pass reads one key:value pair and then its delimiter: a comma loops,
					// and a closing brace ends the object. With {"a":1,} the pass after the comma
					// meets } at the quoted-key check and throws.
					while (true)
					{
						// A key that is not quoted, or not followed by a colon, fails like any other
						// malformed text.
						if (!pTokenizer.ExpectToken("\"")) ThrowError(pTokenizer, "Expected a quoted key");
						string key = DecodeString(pTokenizer);
						if (!pTokenizer.ExpectToken(":")) ThrowError(pTokenizer, "Expected :");
						JValue value = DecodeValue(pTokenizer);
						// Dictionary.Add throws ArgumentException on a repeated key, so
						// {"a":1,"a":2} fails with that exception rather than a FormatException.
						batch.Add(key, value);
					
						char delimiter = pTokenizer.TakePunctuationToken();
						if (delimiter == '}') break;
						if (delimiter != ',') ThrowError(pTokenizer, "Expected comma or }, got " + delimiter);
					}
				}
			
				return new JValue(batch);
			}
			else if (token == "[")
			{
				var batch = new List<JValue>();

				// check to see if this is an empty array []. Note PeekToken advances past whitespace.
				if (pTokenizer.PeekToken() == "]")
				{
					pTokenizer.TakeToken();	// advance past the ]
				}
				else
				{
					// Same loop shape as objects, with one value and then a comma or ]. With [1,]
					// the token after the comma is ], which DecodeValue cannot decode, so it
					// throws.
					while (true)
					{
						JValue value = DecodeValue(pTokenizer);
						batch.Add(value);
					
						char delimiter = pTokenizer.TakePunctuationToken();
						if (delimiter == ']') break;
						if (delimiter != ',') ThrowError(pTokenizer, "Expected comma or ], got " + delimiter);
					}
				}
			
				return new JValue(batch);
			}
			else
			{
				ThrowError(pTokenizer, "Couldn't decode value");
				return null;
			}

		}

		/// <summary>
		/// Reads raw characters, not tokens, from just after the opening quote. It consumes the
		/// first unescaped quote and returns the unescaped text before it.
		/// </summary>
		protected static string DecodeString(TextTokenizer pTokenizer)
		{
			StringBuilder outputString = new StringBuilder();
		
			while (true)
			{
				char c = pTokenizer.TakeCharacter();
			
				switch (c)
				{
					// Closing
					case '"': 
						return outputString.ToString();
					// Escaped character
					case '\\':
						c = pTokenizer.TakeCharacter();				// get the next character, and see what to do with it
						switch (c)
						{
							case '"': case '/': case '\\': outputString.Append(c); break; 	// keep these as is
							case 'b': outputString.Append('\b'); break;
							case 'n': outputString.Append('\n'); break;
							case 'r': outputString.Append('\r'); break;
							case 'f': outputString.Append('\f'); break;
							case 't': outputString.Append('\t'); break;
							case 'u': 													// decode the 4 hex characters that follow.
								var hex = pTokenizer.TakeCharacters(4);
								outputString.Append((char)Int32.Parse(hex, System.Globalization.NumberStyles.HexNumber));	// one UTF-16 code unit, so an escaped surrogate pair joins up again
							break;
							default:
								ThrowError(pTokenizer, "Bad escape character");
							break;
						}
						break;
					// Normal text.
					default: 
						outputString.Append(c);							
						break;

				}
			}
		}
		
		// Converts the value to a JSON encoded string in pStandard form and returns it
		public string Encode(EncodeMode pMode = EncodeMode.Compact)
		{
			return Encode(this, pMode);
		}

		
		public static string Encode(JValue pValue, EncodeMode pMode = EncodeMode.Compact)
		{
			var targetString = new SourceStringBuilder();
			EncodeInto(targetString, pValue, pMode);
			return targetString.ToString();
		}	
		
		/// <summary>
		/// Verbose mode only changes objects: it starts each member on its own line and indents
		/// through the builder. Arrays stay on one line in both modes, and members use ':' with no
		/// space. Compact output for an object with a="x" and b=[true] is {"a":"x","b":[true]}.
		/// </summary>
		protected static void EncodeInto(SourceStringBuilder pStringBuilder, JValue pValue, EncodeMode pMode)
		{
			bool first = true;
			
			switch (pValue._type)
			{
			case Type.Null:
				pStringBuilder.Append("null");
				break;
			case Type.True:					// concrete values can be added as is
			case Type.False:
				pStringBuilder.Append(pValue.ToString()); 
				break;
			case Type.String: 
				EncodeString(pValue.ToString(), pStringBuilder); 
				break; 		// strings should be escaped and quoted
			case Type.Number: 
				pStringBuilder.Append((double)pValue); 
				break;
			
			
			case Type.Array:									// iterate array and call tostring on each member, encodeitng the dictionary
				pStringBuilder.Append("[");
				first = true;
				foreach (var item in pValue)
				{
	
					if (!first)
						pStringBuilder.Append(',');
					
					first = false;
								
					EncodeInto(pStringBuilder, item, pMode);
				}
				pStringBuilder.Append("]");
				
				break;
			
			case Type.Object:								// iterate dictionary and call tostring on each member, encodeitng the dictionary
				pStringBuilder.Append("{");
				if (pMode == EncodeMode.Verbose)
				{
					pStringBuilder.AppendLine();
					pStringBuilder.Indent();
				}
				
				first = true;
				foreach (KeyValuePair<string, JValue> pair in pValue.KeyValuePairs)
				{
					if (!first)
					{
						pStringBuilder.Append(',');
						if (pMode == EncodeMode.Verbose)
							pStringBuilder.AppendLine();
					}
					
					first = false;
					
					EncodeString(pair.Key, pStringBuilder);
					pStringBuilder.Append(":");
					
					EncodeInto(pStringBuilder, pair.Value, pMode);
				}
				
				if (pMode == EncodeMode.Verbose)
				{
					pStringBuilder.AppendLine();
					pStringBuilder.Unindent();
				}
				pStringBuilder.Append("}");
				
				break;
			}
		}
		
		/// <summary>
		/// Only backspace, newline, tab, carriage return, form feed, backslash and double quote get
		/// escapes. Every other character, including '/', other control characters and non-ASCII
		/// text, is copied as is.
		/// </summary>
		protected static void EncodeString(string pString, SourceStringBuilder pStringBuilder)
		{
			pStringBuilder.Append('\"');
			
			char c;
			for (int i = 0; i < pString.Length; i++)
			{
				c = pString[i];

				switch (c)
				{
				case '\b':
					pStringBuilder.Append("\\b");
					break;
				case '\n':
					pStringBuilder.Append("\\n");
					break;
				case '\t':
					pStringBuilder.Append("\\t");
					break;
				case '\r':
					pStringBuilder.Append("\\r");
					break;
				case '\f':
					pStringBuilder.Append("\\f");
					break;
				case '\\':
					pStringBuilder.Append("\\\\");
					break;
				case '\"':
					pStringBuilder.Append("\\\"");
					break;
				default:
					pStringBuilder.Append(c);
					break;
				}
			}
			
			
			pStringBuilder.Append('\"');
		}
		
		public static JValue EmptyObject { get { return new JValue(new Dictionary<string, JValue>()); } }		// factory methods
		public static JValue EmptyArray { get { return new JValue(new List<JValue>()); } }
		public static JValue NullValue { get { return new JValue(); } }

		public JValue.Type ValueType { get { return _type; } }

		public bool IsObject { get { return _type == Type.Object; } }
		public bool IsArray { get { return _type == Type.Array; } }
		public bool IsString { get { return _type == Type.String; } }
		public bool IsNull { get { return _type == Type.Null; } }
		public bool IsNumber { get { return _type == Type.Number; } }
		public bool IsBoolean { get { return _type == Type.True || _type == Type.False; } }
		
		public Dictionary<string, JValue> AsDictionary
		{
			get
			{
				if (!IsObject)
					throw new InvalidOperationException("Value is not an object");
					
				return (Dictionary<string, JValue>)this._value; 
			}
		}

		public List<JValue> AsList
		{
			get
			{
				if (!IsArray)
					throw new InvalidOperationException("Value is not an array");
				
				return (List<JValue>)this._value; 
			}
		}
		
		//Factory
		
		public static JValue FromEnumerable(IEnumerable<int> pValue)
		{
			// Starts from a new empty array and lets the protected Add overload for the element
			// type append each item through the implicit casts; ints and floats end up as double
			// numbers.
			var result = JValue.EmptyArray;
			result.Add(pValue);
			return result;
		}
		
		public static JValue FromEnumerable(IEnumerable<float> pValue)
		{
			var result = JValue.EmptyArray;
			result.Add(pValue);
			return result;
		}

		public static JValue FromEnumerable(IEnumerable<string> pValue)
		{
			var result = JValue.EmptyArray;
			result.Add(pValue);
			return result;
		}
		
		public static JValue FromEnumerable(IEnumerable<bool> pValue)
		{
			var result = JValue.EmptyArray;
			result.Add(pValue);
			return result;
		}		
		
		/// <summary>
		/// False and Null are false. A number counts as true only if its int cast is above zero:
		/// 0.4 rounds to 0 and -3 is negative, so both are false, while 0.6 rounds to 1 and is
		/// true. True, every string (even an empty one), arrays and objects are true.
		/// </summary>
		public bool BoolValue
		{
			get
			{
				switch (_type)
				{
				case Type.False: return false;
				case Type.Null: return false;
				case Type.Number: 
					return (int)this > 0;
				default: return true;
				}
			}
		}

		/// <summary>
		/// Yields a boxed bool for True and False, the boxed double for numbers, the string for
		/// strings and null for Null.
		/// </summary>
		public object NativeValue
		{
			get
			{
				if (IsObject || IsArray)
					throw new System.InvalidOperationException("Cannot convert array or object to a native type");

				if (_type == Type.False || _type == Type.True)
					return (bool)this;
				
				return _value;
			}
		}


		public override string ToString()
		{
			return (string)this;
		}
		
		// Mutators for arrays/objects
		
		public JValue this[string pKey]
		{
			// A missing key gives a new Null value that is not stored in the object, so writing
			// into it adds nothing. Use ContainsKey to tell a missing key from a stored null.
			get { if (!IsObject) throw new System.InvalidOperationException("Value is not an object"); var dict = AsDictionary; return dict.ContainsKey(pKey) ? dict[pKey] : NullValue; }
			// Replaces an existing entry or adds a new one, whereas Add(string, JValue) throws on
			// a key that is already present.
			set { if (!IsObject) throw new System.InvalidOperationException("Value is not an object"); AsDictionary[pKey] = value; }
		}

		public void Add(JValue pValue)
		{
			if (!IsArray) throw new System.InvalidOperationException("Value is not an array"); 
			AsList.Add(pValue);
		}
		
		protected void Add(IEnumerable<JValue> pEnumerable)
		{
			if (!IsArray) throw new System.InvalidOperationException("Value is not an array"); 
			
			foreach(JValue i in pEnumerable)
				AsList.Add(i);
		}
		
		protected void Add(IEnumerable<int> pEnumerable)
		{
			if (!IsArray) throw new System.InvalidOperationException("Value is not an array"); 
			
			foreach(int i in pEnumerable)
				AsList.Add(i);
		}

		protected void Add(IEnumerable<float> pEnumerable)
		{
			if (!IsArray) throw new System.InvalidOperationException("Value is not an array"); 
			
			foreach(float i in pEnumerable)
				AsList.Add(i);
		}
		
		protected void Add(IEnumerable<string> pEnumerable)
		{
			if (!IsArray) throw new System.InvalidOperationException("Value is not an array"); 
			
			foreach(string i in pEnumerable)
				AsList.Add(i);
		}
		
		protected void Add(IEnumerable<bool> pEnumerable)
		{
			if (!IsArray) throw new System.InvalidOperationException("Value is not an array"); 
			
			foreach(bool i in pEnumerable)
				AsList.Add(i);
		}
		
		public void Add(string pKey, JValue pValue)
		{
			if (!IsObject) throw new System.InvalidOperationException("Value is not an object"); 
			AsDictionary.Add(pKey, pValue);
		}
		
		public bool ContainsKey(string pKey)
		{
			if (IsObject)
				return AsDictionary.ContainsKey(pKey);
			
			return false;
		}
		
		// Enumerable behavior, not sure I like it since there's no type-specific subscripted foreach usage allowed
		
		public IEnumerator<JValue> GetEnumerator()
		{
			// Objects yield only their values, without keys; use KeyValuePairs when keys matter.
			// This public method alone is enough for foreach, since JValue implements no
			// enumerable interface.
			if (IsObject) 
				return AsDictionary.Values.GetEnumerator(); 
			
			if (IsArray) 
				return AsList.GetEnumerator(); 
			
			throw new InvalidOperationException("Value is not enumerable");
		}
		
		public IEnumerable<KeyValuePair<string, JValue>> KeyValuePairs { get { return this.AsDictionary; } }
		
		public bool IsEnumerable { get { return IsObject || IsArray; } }

		// Casting implicit behaviors
		
		public static implicit operator JValue(int pValue) { return new JValue((double)pValue); }
		public static implicit operator JValue(float pValue) { return new JValue(pValue); }
		public static implicit operator JValue(double pValue) { return new JValue(pValue); }
		public static implicit operator JValue(string pValue) { return new JValue(pValue); }
		public static implicit operator JValue(bool pValue) { return new JValue(pValue); }
		
		/// <summary>
		/// Convert.ToInt32 rounds to the nearest integer with halves going to even: 2.5 gives 2,
		/// 3.5 gives 4 and 2.7 gives 3. A number out of int range, such as 3e10, is logged through
		/// Unity and yields 0. True gives 1, and every other tag, including a string such as "12",
		/// gives 0.
		/// </summary>
		public static implicit operator int(JValue pValue) 
		{ 
			int result;
			
			switch (pValue._type)
			{
				case Type.Number:
				try {
					result = System.Convert.ToInt32(pValue._value);
				}
				catch (OverflowException) 
				{
					UnityEngine.Debug.LogError("Failed to convert " + pValue._value + " to integer");
					return 0;
				}
				break;
				
			case Type.True:
				return 1;
			default:
				return 0;
			}
			
			return result;
		}

		public static implicit operator double(JValue pValue) 
		{ 
			switch (pValue._type)
			{
			case Type.Number: return System.Convert.ToDouble(pValue._value);
			case Type.True: return 1.0; 
			default: return 0.0;
			}
		}
		
		public static implicit operator float(JValue pValue) 
		{ 
			double d = (double)pValue;
			return (float)d;
		}
		
		public static implicit operator string(JValue pValue) 
		{ 
			switch (pValue._type)
			{
				case Type.True: return "true";
				case Type.False: return "false";
				case Type.Null: return String.Empty;
				case Type.Array: return "<Array>";
				case Type.Object: return "<Object>";
				default: return pValue._value == null ? String.Empty : pValue._value.ToString();
			}
		}
		
		public static implicit operator bool(JValue pValue) 
		{ 
			return pValue.BoolValue;
		}
	}
	
#pragma warning restore	660, 661
}
