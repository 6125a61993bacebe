using System;
using System.Collections;
using System.Text;
using System.IO;

namespace tallevex
{
	/// <summary>
	/// In-memory grid of string cells parsed from and written as CSV. Rows may be ragged; colCount
	/// is the widest row seen, so cells past a row's end read as "".
	/// </summary>
	public class CSVFile
	{
		/// <summary>
		/// UTF8Encoding(true) emits a byte order mark on save; load reads with the same encoding.
		/// </summary>
		private readonly System.Text.Encoding fileEncoding = new System.Text.UTF8Encoding(true);

		public int rowCount{ get; private set; }
		public int colCount{ get; private set; }
		public CSVFile()
		{ 
			clear(); 
		}
		public void clear()
		{
			data_ = new ArrayList();
			rowCount = 0;
			colCount = 0;
		}
		public string this[int row, int col]
		{
			get
			{
				// invalid row or col number
				if (row < 0 || row >= rowCount || col < 0 || col >= colCount) { return ""; }
				
				ArrayList arrayList = (ArrayList)data_[row];
				
				// not enough column size in the row
				if (col >= arrayList.Count) { return ""; }
				
				return (string)arrayList[col];
			}
			set
			{
				// invalid index
				if (row < 0 || col < 0) { throw new Exception("invalid row or col value"); }
				
				// if we need, expand the row
				while (row >= rowCount)
				{
					// Grows rowCount one row at a time, so setting row 5 on an empty table adds
					// rows 0..5, each starting with no cells.
					data_.Add(new ArrayList());
					rowCount = data_.Count;
				}
				ArrayList arrayList = (ArrayList)data_[row];

				// if we need, expand the column in the row
				while (col >= arrayList.Count) { arrayList.Add(""); }

				// update biggest number of columns
				if (col >= colCount) { colCount = col + 1; }
				arrayList[col] = value;
			}
		}
		
		public bool save(string filename)
		{
			return save(filename, true);
		}
		// データ保存
		public bool save(string filename, bool bTrim)
		{
			if (bTrim)
			{
				bool isLastRow = true;
				for (int i = data_.Count - 1; i >= 0; i--)
				{
					// Only the row that is currently last may be dropped. Because removal shortens
					// data_, a run of trailing empty rows is removed one after another, while an
					// empty row followed by content stays.
					isLastRow = (i == data_.Count - 1);

					ArrayList arrayList = (ArrayList)data_[i];
					while (arrayList.Count > 0 && ((string)arrayList[arrayList.Count - 1]).CompareTo("") == 0)
					{ // remove last empty columns
						arrayList.RemoveAt(arrayList.Count - 1);
					}
					if (isLastRow && arrayList.Count == 0){ // remove empty row
						data_.RemoveAt(i);
					}
				}
				// colCount is left unchanged here, so it can exceed every trimmed row's width.
				rowCount = data_.Count;
			}

			// A cell containing any of these is wrapped in quotes with inner quotes doubled, e.g.
			// a"b,c becomes "a""b,c".
			char[] specialChars = new char[]{'"', ',', '\r', '\n', '\t'};
			try
			{
				using (StreamWriter sw = new StreamWriter(filename, false, fileEncoding))
				{
					for (int i = 0; i < data_.Count; i++)
					{
						ArrayList arrayList = (ArrayList)data_[i];
						for (int j = 0; j < arrayList.Count; j++)
						{
							// Reads through the indexer, which relies on rowCount matching
							// data_.Count; the trim above resets it for that reason.
							string data = this[i, j];
							if (data.IndexOfAny(specialChars) >= 0)
							{
								// escape
								data = "\"" + data.Replace("\"", "\"\"") + "\"";
							}
							if (j != 0){ sw.Write(','); /* write comma */ }
							sw.Write(data);
						}
						// Every row, including the last, ends with a newline, and a row with no
						// cells writes an empty line.
						sw.WriteLine(); // write CRLF
					}
				}
			}
			catch (Exception){ return false; }
			return true;
		}
		// データ読込
		public bool load(string filename)
		{
			return load(filename, true);
		}
		// 文字列からデータ読込
		public bool loadFromString(string data)
		{
			return loadFromString(data, true);
		}
		public bool loadFromStream(StreamReader sr)
		{
			return loadFromStream(sr, true);
		}

		public bool loadFromString(string data, bool bTrim)
		{
			state_ = State.START;
			stateFunc_ = new StateFunc(parseStart);
			readStringData_ = new StringBuilder();
			// rowCount starts at 1 because the parser always fills the last row in data_; that
			// first row must exist before any character arrives.
			data_ = new ArrayList(); rowCount = 1; colCount = 0; 
			data_.Add(new ArrayList());
			
			try
			{
				for (int i = 0; i < data.Length; i++)
				{
					char ch = data[i];
					parse(ch);
				}
				// End of input in START after a trailing comma, or in QUOTE (an unclosed quote),
				// falls to default and fails the load; empty input loads an empty table. In the two
				// open states the pending field is committed first.
				switch (state_){
				case State.START:
					if (((ArrayList)data_[data_.Count-1]).Count > 0){ goto default; } // trailing comma
					goto case State.SKIP_NEWLINE;
				case State.QUOTE_TEST:
				case State.READ_NORMAL_COLUMN:
					completeColumn();
					goto case State.SKIP_NEWLINE;
				case State.SKIP_NEWLINE:
					// A newline always opens a fresh row, so input ending in a newline leaves one
					// empty row that is dropped here.
					if (((ArrayList)data_[data_.Count-1]).Count < 1){ // remove empty row for SKIP_NEWLINE processing
						data_.RemoveAt(data_.Count - 1); rowCount = data_.Count;
					}
					if (bTrim){
						// colCount is recomputed from the trimmed rows, so widths from removed
						// empty cells no longer count.
						rowCount = 0;
						colCount = 0;
						bool isLastRow = true;
						for (int i = data_.Count - 1; i >= 0; i--)
						{ // remove empty row
							isLastRow = (i == data_.Count - 1);

							ArrayList arrayList = (ArrayList)data_[i];
							while (arrayList.Count > 0 && ((string)arrayList[arrayList.Count - 1]).CompareTo("") == 0)
							{ // remove last empty columns
								arrayList.RemoveAt(arrayList.Count - 1);
							}
							if (isLastRow && arrayList.Count == 0){ // remove empty row
								// remove empty row
								data_.RemoveAt(i);
							}
							else if (colCount < arrayList.Count){ // update maximum column size
								colCount = arrayList.Count;
							}
						}
						rowCount = data_.Count;
					}
					break;
				default: throw new Exception("invalid csv format");
				}
			}
			catch (Exception) { return false; }
			return true;
		}
		public bool loadFromStream(StreamReader sr, bool bTrim)
		{		
			state_ = State.START;
			stateFunc_ = new StateFunc(parseStart);
			readStringData_ = new StringBuilder();
			data_ = new ArrayList(); rowCount = 1; colCount = 0; 
			data_.Add(new ArrayList());
			
			try
			{
				for (int read = sr.Read (); read != -1;read = sr.Read ())
				{
					char ch = (char)read;
					parse(ch);
				}
				// Same end-of-input handling as loadFromString; keep the two in step.
				switch (state_){
				case State.START:
					if (((ArrayList)data_[data_.Count-1]).Count > 0){ goto default; } // trailing comma
					goto case State.SKIP_NEWLINE;
				case State.QUOTE_TEST:
				case State.READ_NORMAL_COLUMN:
					completeColumn();
					goto case State.SKIP_NEWLINE;
				case State.SKIP_NEWLINE:
					if (((ArrayList)data_[data_.Count-1]).Count < 1){ // remove empty row for SKIP_NEWLINE processing
						data_.RemoveAt(data_.Count - 1); rowCount = data_.Count;
					}
					if (bTrim){
						rowCount = 0;
						colCount = 0;
						bool isLastRow = true;
						for (int i = data_.Count - 1; i >= 0; i--)
						{ // remove empty row
							isLastRow = (i == data_.Count - 1);

							ArrayList arrayList = (ArrayList)data_[i];
							while (arrayList.Count > 0 && ((string)arrayList[arrayList.Count - 1]).CompareTo("") == 0)
							{ // remove last empty columns
								arrayList.RemoveAt(arrayList.Count - 1);
							}
							if (isLastRow && arrayList.Count == 0){ // remove empty row
								// remove empty row
								data_.RemoveAt(i);
							}
							else if (colCount < arrayList.Count){ // update maximum column size
								colCount = arrayList.Count;
							}
						}
						rowCount = data_.Count;
					}
					break;
				default: throw new Exception("invalid csv format");
				}
			}
			catch (Exception) { return false; }
			return true;
		}

		public bool load(string filename, bool bTrim)
		{
			state_ = State.START;
			stateFunc_ = new StateFunc(parseStart);
			readStringData_ = new StringBuilder();
			// This reset is repeated by loadFromStream. If opening the file fails, the table is
			// left empty with rowCount 1.
			data_ = new ArrayList(); rowCount = 1; colCount = 0; data_.Add(new ArrayList());
			
			try
			{
				using (StreamReader sr = new StreamReader(filename, fileEncoding)){
					return loadFromStream(sr, bTrim);		
				}
			}
			catch (Exception) { return false; }
		}
		private enum State
		{
			START,
			QUOTE,
			SKIP_NEWLINE,
			READ_NORMAL_COLUMN,
			QUOTE_TEST,
		};
		private delegate State StateFunc(char ch);
		private State state_;
		private StateFunc stateFunc_;
		
		private StringBuilder readStringData_; 
		// string array
		private ArrayList data_;
		// set next handler
		private void parse(char ch)
		{
			// The handler returns the next state and parse installs the matching handler, so each
			// handler only decides the state.
			state_ = stateFunc_(ch);
			switch (state_)
			{
				case State.START: stateFunc_ = new StateFunc(parseStart); break;
				case State.QUOTE: stateFunc_ = new StateFunc(parseQuote); break;
				case State.SKIP_NEWLINE: stateFunc_ = new StateFunc(parseSkipNewline); break;
				case State.READ_NORMAL_COLUMN: stateFunc_ = new StateFunc(parseNormalColumn); break;
				case State.QUOTE_TEST: stateFunc_ = new StateFunc(parseQuoteTest); break;
				default: throw new Exception("invalid state");
			}
		}
		// same as START after receiving \r or \n
		private State parseStart(char ch)
		{
			switch (ch)
			{
				case ',':
					completeColumn();
					return State.START;
				case '"':
					return State.QUOTE;
				case '\n':
				case '\r':
					newRow();
					return State.SKIP_NEWLINE;
				default:
					readStringData_.Append(ch);
					return State.READ_NORMAL_COLUMN; // read normal column
			}				
		}
		// to parse quote
		private State parseQuote(char ch)
		{
			// A quote inside a quoted field only ends it tentatively; parseQuoteTest decides
			// whether it was an escaped "" or the closing quote.
			if (ch == '"') {
				return State.QUOTE_TEST;
			}
			readStringData_.Append(ch);
			return State.QUOTE;
		}
		// to check '"' character
		private State parseQuoteTest(char ch)
		{
			switch (ch)
			{
				case '\n':
				case '\r':
					newRow();
					return State.SKIP_NEWLINE;
				case ',':
					completeColumn();
					return State.START;
				case '"':
					readStringData_.Append(ch);
					return State.QUOTE;
				// Anything other than a separator, newline or second quote after a closing quote
				// is rejected, e.g. "ab"c fails the load.
				default:
					throw new Exception("invalid csv format");
			}
		}
		// skip '\n' and '\r'
		private State parseSkipNewline(char ch)
		{
			switch (ch){
			case '\n':
			case '\r':
				return State.SKIP_NEWLINE; // continue skipping..
			}
			// Any run of \r and \n counts as one row break, so blank lines in the input are
			// collapsed and never produce empty rows.
			stateFunc_ = new StateFunc(parseStart); // re-set parse handler
			state_ = State.START;
			// Re-dispatches the first character after the break through START so it is not lost.
			parse(ch); // retry parse from START status
			return state_;
		}
		private State parseNormalColumn(char ch)
		{
			switch (ch){
				case '\n':
				case '\r':
					newRow();
					return State.SKIP_NEWLINE;
				case ',':
					completeColumn();
					return State.START;
				default:
					readStringData_.Append(ch);
					return State.READ_NORMAL_COLUMN;
			}
		}
		// add column to current row
		private void completeColumn()
		{
			ArrayList arrayList = (ArrayList)data_[data_.Count - 1]; // last row
			
			arrayList.Add(readStringData_.ToString());
			readStringData_ = new StringBuilder(); // reset
			if (colCount < arrayList.Count){ colCount = arrayList.Count; }
		}
		// add new row to the array
		private void newRow()
		{
			// The field being read is committed before the row is added, so it lands in the row it
			// belongs to.
			completeColumn();
			data_.Add(new ArrayList());
			if (rowCount < data_.Count){ rowCount = data_.Count; }
		}
	}
}
