namespace EVDAFEN
{
	using System;
	using System.Text;

	/// <summary>
	/// A string tokenizer that can split a string into words and punctuation.
	/// </summary>
	public class TextTokenizer
	{
		/// <summary>
		/// A string token's type.
		/// </summary>
		public enum TokenType
		{
			Identifier,
			Digits,
			Punctuation,
			Whitespace
		}
		
		/// <summary>
		/// The text to tokenize.
		/// </summary>
		private string _text;
		
		/// <summary>
		/// The text tokenizer's cursor.
		/// </summary>
		private int _cursor;
		
		/// <summary>
		/// Put a token back so that it is next to be served.
		/// </summary>
		private string _putbackToken;
		
		/// <summary>
		/// String builder that is used while parsing tokens.
		/// </summary>
		private StringBuilder _parsingToken = new StringBuilder(1024);
		
		/// <summary>
		/// Initializes a new instance of the <see cref="EVDAFEN.TextTokenizer"/> class.
		/// </summary>
		/// <param name="pText">
		/// The text to tokenize.
		/// </param>
		public TextTokenizer(string pText)
		{
			_text = pText;
		}
		
		/// <summary>
		/// Gets a value indicating whether the tokenizer is at the end of the source text.
		/// </summary>
		/// <value>
		/// <c>true</c> if the tokenizer is at the end of the source text; else, <c>false</c>.
		/// </value>
		public bool IsEndOfStream
		{
			get
			{
				return _cursor >= _text.Length;
			}
		}
		
		/// <summary>
		/// Takes a token.
		/// </summary>
		/// <returns>
		/// The token.
		/// </returns>
		public string TakeToken()
		{
			string token;
			TokenType tokenType;
			// Throws FormatException when only whitespace remains.
			GetNextToken(out token, out tokenType);
			return token;
		}
		
		/// <summary>
		/// Gets the next token without moving the tokenizer.
		/// </summary>
		/// <returns>
		/// The token.
		/// </returns>
		public string PeekToken()
		{
			// At the end of the text the next token is empty, so a value can end the text.
			if (string.IsNullOrEmpty(_putbackToken)) {
				SkipWhitespace();
				if (IsEndOfStream) {
					return string.Empty;
				}
			}
			var token = TakeToken();
			// Peeking stores the taken token as the one putback slot, so repeated peeks return the
			// same token.
			_putbackToken = token;
			return token;
		}
		
		/// <summary>
		/// Takes a punctuation token.
		/// </summary>
		/// <returns>
		/// The punctuation token.
		/// </returns>
		public char TakePunctuationToken()
		{
			SkipWhitespace();
			// A non-punctuation token makes TakeToken return null, and the indexing then throws
			// NullReferenceException. The token is consumed either way.
			return TakeToken(TokenType.Punctuation)[0];
		}
		
		/// <summary>
		/// Takes a token of a specific type.
		/// </summary>
		/// <returns>
		/// The token.
		/// </returns>
		/// <param name='pExpectedType'>
		/// The expected type of the token.
		/// </param>
		public string TakeToken(TokenType pExpectedType)
		{
			string token;
			TokenType tokenType;
			GetNextToken(out token, out tokenType);
			// The token is consumed even on a type mismatch, and the caller only sees null.
			if (tokenType != pExpectedType) {
				return null;
			}
			
			return token;
		}
		
		/// <summary>
		/// Takes a token and checks if it is an expected token.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the correct token was taken; else, <c>false</c>.
		/// </returns>
		/// <param name='pToken'>
		/// The expected token.
		/// </param>
		public bool ExpectToken(string pToken)
		{
			var token = TakeToken();
			// Consumes the token whether or not it matches.
			return token == pToken;
		}
		
		/// <summary>
		/// Gets the next token and its type.
		/// </summary>
		/// <param name='pToken'>
		/// The token that was taken.
		/// </param>
		/// <param name='pType'>
		/// The type the token that was taken.
		/// </param>
		protected void GetNextToken(out string pToken, out TokenType pType)
		{
			// The type is recomputed from the first character, which is how tokens are grouped. A
			// putback token is never empty.
			if (!string.IsNullOrEmpty(_putbackToken)) {
				pToken = _putbackToken;
				pType = GetTokenTypeOfCharacter(_putbackToken[0]);
				_putbackToken = null;
				return;
			}
			
			// Whitespace is skipped first, so this method never returns a Whitespace token.
			SkipWhitespace();
			if (IsEndOfStream) {
				throw new FormatException("End of stream");
			}
			
			char current = _text[_cursor++];
			pType = GetTokenTypeOfCharacter(current);
			
			// Always return punctuation as a single character token
			if (pType == TokenType.Punctuation) {
				// Punctuation is always one character, so "==" comes back as two tokens.
				pToken = current.ToString();
				return;
			}
			
			// The builder is reused across tokens, and ToString copies the result out.
			_parsingToken.Length = 0;
			_parsingToken.Append(current);
			// Letters and digits are separate types, so "abc123" yields "abc" and then "123".
			while (!IsEndOfStream) {
				current = _text[_cursor];
				if (GetTokenTypeOfCharacter(current) != pType) {
					break;
				}
				
				_parsingToken.Append(current);
				++_cursor;
			}

			pToken = _parsingToken.ToString();
		}
		
		/// <summary>
		/// Takes the current character.
		/// </summary>
		/// <returns>
		/// The current character.
		/// </returns>
		public char TakeCharacter()
		{
			// Raw character reads ignore a peeked token; after PeekToken the cursor is already
			// past it.
			if (IsEndOfStream) {
				throw new FormatException("End of stream");
			}
			
			return _text[_cursor++];
		}
		
		/// <summary>
		/// Takes the specified number of characters.
		/// </summary>
		/// <returns>
		/// The taken characters.
		/// </returns>
		/// <param name='pCount'>
		/// The number of characters to take.
		/// </param>
		public string TakeCharacters(int pCount)
		{
			if (_cursor > _text.Length - pCount) {
				throw new FormatException("End of stream");
			}
			
			var characters = _text.Substring(_cursor, pCount);
			_cursor += pCount;
			return characters;
		}
		
		/// <summary>
		/// Get the token type of the specified character.
		/// </summary>
		/// <returns>
		/// The token type of the character.
		/// </returns>
		/// <param name='pChar'>
		/// The character to check.
		/// </param>
		protected TokenType GetTokenTypeOfCharacter(char pChar)
		{
			// Checked in this order: whitespace, digit, letter. Everything else, '_' included, is
			// punctuation.
			if (char.IsWhiteSpace(pChar)) {
				return TokenType.Whitespace;
			}
			
			if (char.IsDigit(pChar)) {
				return TokenType.Digits;
			}
			
			if (char.IsLetter(pChar)) {
				return TokenType.Identifier;
			}
			
			return TokenType.Punctuation;
		}
		
		/// <summary>
		/// Skips the whitespace.
		/// </summary>
		protected void SkipWhitespace()
		{
			while (!IsEndOfStream && char.IsWhiteSpace(_text[_cursor])) {
				_cursor++;
			}
		}
		
		/// <summary>
		/// Gets the text near the current cursor position.
		/// </summary>
		/// <value>
		/// The text near the cursor position.
		/// </value>
		public string NearContext
		{
			get
			{
				// Starts one character behind the cursor, so it needs _cursor >= 1. The length is
				// capped at 16 and at the characters left after the cursor.
				return _text.Substring(_cursor - 1, Math.Min(16, _text.Length - _cursor));
			}
		}
	}
}
