namespace EVDAFEN
{
	using System.Text;

	/// <summary>
	/// A StringBuilder with support for indenting/unindenting lines.
	/// </summary>
	public class SourceStringBuilder
	{
		/// <summary>
		/// The internal StringBuilder.
		/// </summary>
		private StringBuilder _builder = new StringBuilder();
		
		/// <summary>
		/// The intendation character.
		/// </summary>
		private const char INDENT_CHARACTER = '\t';
		
		/// <summary>
		/// The indent level.
		/// </summary>
		private int _indentLevel;
		
		/// <summary>
		/// The number of indents that are pending for the next non-empty line.
		/// </summary>
		private int _pendingIndents;
		
		/// <summary>
		/// Initializes a new instance of the <see cref="EVDAFEN.SourceStringBuilder"/> class.
		/// </summary>
		public SourceStringBuilder()
		{
		}
	
		/// <summary>
		/// Increases the indent level.
		/// </summary>
		public SourceStringBuilder Indent()
		{
			// Tabs are not written here. The next write is prefixed with the new level of tabs.
			_indentLevel++;
			if (_pendingIndents < _indentLevel) {
				_pendingIndents = _indentLevel;
			}
			return this;
		}

		/// <summary>
		/// Decreases the indent level.
		/// </summary>
		public SourceStringBuilder Unindent()
		{
			// Pending tabs not yet written are cut as well, so an Unindent right after a newline
			// already applies to that line.
			_indentLevel--;
			if (_pendingIndents > _indentLevel) {
				_pendingIndents = _indentLevel;
			}
			return this;
		}
		
		/// <summary>
		/// Appends indents.
		/// </summary>
		private void AppendPendingIndents()
		{
			// The post-decrement leaves _pendingIndents at -1. For example, 2 pending writes two
			// tabs, and later writes add none until a newline resets the count.
			while (_pendingIndents-- > 0) {
				_builder.Append(INDENT_CHARACTER);
			}
		}
		
		/// <summary>
		/// Appends a newline.
		/// </summary>
		public SourceStringBuilder AppendLine()
		{
			AppendPendingIndents();
			_builder.AppendLine();
			// After a newline, the next write starts with the full current indent.
			_pendingIndents = _indentLevel;
			return this;
		}
		
		/// <summary>
		/// Appends a line.
		/// </summary>
		/// <param name='line'>
		/// The contents of the line to append.
		/// </param>
		public SourceStringBuilder AppendLine(string line)
		{
			AppendPendingIndents();
			_builder.AppendLine(line);
			_pendingIndents = _indentLevel;
			return this;
		}
		
		/// <summary>
		/// Appends some text.
		/// </summary>
		/// <param name='txt'>
		/// The text to append.
		/// </param>
		public SourceStringBuilder Append(string txt)
		{
			AppendPendingIndents();
			// Null or empty text still flushes pending tabs.
			if (!string.IsNullOrEmpty(txt)) {
				_builder.Append(txt);
				// Only the first line of a multi-line string is indented. The indent is re-armed
				// for the next call, not applied after each embedded newline.
				if (txt.IndexOf('\n') >= 0) {
					_pendingIndents = _indentLevel;
				}
			}
			return this;
		}

		public SourceStringBuilder Append(char c)
		{
			AppendPendingIndents();
			_builder.Append(c);
			if (c == '\n') {
				_pendingIndents = _indentLevel;
			}
			return this;
		}
		
		public SourceStringBuilder Append(int number)
		{
			AppendPendingIndents();
			_builder.Append(number);
			return this;
		}
		
		public SourceStringBuilder Append(double number)
		{
			AppendPendingIndents();
			_builder.Append(number.ToString(System.Globalization.CultureInfo.InvariantCulture));
			return this;
		}
		
		public SourceStringBuilder AppendFormat(string txt, params object[] args)
		{
			AppendPendingIndents();
			_builder.AppendFormat(txt, args);
			// The format string is checked, not the result, so a newline that comes from an
			// argument does not re-arm the indent.
			if (txt.IndexOf('\n') >= 0) {
				_pendingIndents = _indentLevel;
			}
			return this;
		}
		
		public SourceStringBuilder AppendFormat(string txt, object arg0)
		{
			AppendPendingIndents();
			_builder.AppendFormat(txt, arg0);
			if (txt.IndexOf('\n') >= 0) {
				_pendingIndents = _indentLevel;
			}
			return this;
		}
		
		/// <summary>
		/// Returns a string that represents the current instance.
		/// </summary>
		/// <returns>
		/// A string that represents the current instance.
		/// </returns>
		public override string ToString()
		{
			return _builder.ToString();
		}
	}
}
