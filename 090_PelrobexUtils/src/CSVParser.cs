using Pelrobex.Utils;
namespace Pelrobex.Utils
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.IO;
    using System.Threading;

    /// <summary>
    /// Parses delimited text on a worker thread and queues the parsed lines.
    /// </summary>
    public class CSVParser : IDisposable
    {
        /// <summary>
        /// _enqueueCount and _dequeueCount are only compared for equality; equal counts with
        /// _parseComplete set mean every parsed line has been handed out.
        /// </summary>
        private int _enqueueCount;
        private int _dequeueCount;

        /// <summary>
        /// When true, quote characters get no special handling while scanning, so a delimiter
        /// inside quotes splits the field; NormaliseString still strips outer quotes.
        /// </summary>
        private bool _allowUnTerminatedQuotes;
        private StringReader _reader;
        private char[] _delimiter;
        private int _delimiterLength;
        
        // default in Microsoft.VisualBasic.FileIO.TextParser if none is specified
        private readonly string[] _lineDelimiters = new string[]{
            "\r\n" /* CRLF */,
            "\r" /* CR*/,
            "\n" /* LF ?*/,
            "\f" /* NP : Control-L*/,
            "\u0085" /* NEL : Next line */,
            "\u2028" /* Unicode Line separator */,
            "\u2029" /* Unicode Paragraph Separator */,
        };
        /// <summary>
        /// Set once by DetectLineDelimiter from the first entry of _lineDelimiters that matches;
        /// "\r\n" is listed before "\r" so CRLF data is not taken as CR-only. Later lines split
        /// only on this one sequence.
        /// </summary>
        private char[] _lineDelimiter;
        private int _lineDelimiterLength;
        private bool _hasDeterminedLineDelimiter;
        
        /// <summary>
        /// The queue doubles as the lock and monitor shared by the worker thread, EOF and NextLine.
        /// </summary>
        private Queue<string[]> _parsedLineBuffer;

        private bool _endOfFile;
        /// <summary>
        /// volatile because EOF and NextLine read it before taking the lock.
        /// </summary>
        private volatile bool _parseComplete;

        /// <summary>
        /// Grows by BUFFER_SIZE in ReadBufferBlock and never shrinks during a parse.
        /// </summary>
        private char[] _buffer = new char[BUFFER_SIZE];
        private int _currentPosition = 0;
        /// <summary>
        /// Index where the next read writes; nonzero while a partial field carried over from the
        /// previous pass sits at the front.
        /// </summary>
        private int _insertToBlockPosition = 0;
        private int _validBufferSize;

        private const int BUFFER_SIZE = 1024;
        /// <summary>
        /// If less free space than this remains after carried-over data, the buffer is enlarged
        /// first. For example, 600 chars carried in 1024 leaves 424, so the buffer grows to 2048.
        /// </summary>
        private const int MIN_REFILL_BUFFER_SIZE = 512;
        /// <summary>
        /// Only the initial capacity; Enqueue never blocks, so pending lines can exceed it.
        /// </summary>
        private const int QUEUE_MAX_SIZE = 50;
        private const char QUOTE_MARK = '"';

        private const string ESCAPED_QUOTE_CHARS = "\"\"";
        
        private char[] _escapedQuotes;
        /// <summary>
        /// Quote followed by the field delimiter, e.g. "," becomes the pattern `",`, marking the
        /// end of a quoted field.
        /// </summary>
        private char[] _closingSeparatorPattern;
        /// <summary>
        /// Quote followed by the line delimiter; only built once the line delimiter is known.
        /// </summary>
        private char[] _closingLineSeparatorPattern;

        private Exception _parseException;
        private Thread _worker;
        private List<string> _traceEntries = new List<string>();

        /// <summary>
        /// Initializes a new instance of the <see cref="CSVParser" /> class.
        /// </summary>
        /// <param name="data">The string to use as the source of CSV data.</param>
        /// <param name="delimiter">The delimiter to be used (typically ,).</param>
        /// <param name="allowUnterminatedQuotes">if set to <c>true</c> unterminated quotes will be ignored from parsing.</param>
        public CSVParser(string data, string delimiter, bool allowUnterminatedQuotes)
        {
            _allowUnTerminatedQuotes = allowUnterminatedQuotes;
            _parsedLineBuffer = new Queue<string[]>(QUEUE_MAX_SIZE);   // should average 2 records per lock depending on data type and rate we process
            _reader = new StringReader(data);

            _delimiter = delimiter.ToCharArray();
            _delimiterLength = _delimiter.Length;

            _closingSeparatorPattern = new char[_delimiter.Length + 1];
            _closingSeparatorPattern[0] = QUOTE_MARK;
            _delimiter.CopyTo(_closingSeparatorPattern, 1);

            _escapedQuotes = ESCAPED_QUOTE_CHARS.ToCharArray();
            _hasDeterminedLineDelimiter = false;
                
            // The worker starts immediately, so every field it reads must be assigned above this
            // point.
            _worker = new Thread(this.Parse);
            _worker.Start();
        }

        /// <summary>
        /// Normalises a string read from the file by '' or "" removing outer quotes and replacing two consecutive ones (within the field) with one.
        /// </summary>
        /// <param name="str">The string to normalise.</param>
        /// <returns></returns>
        public static string NormaliseString(string str)
        {
            // Outer quotes are removed only when the first and last chars are the same quote.
            // Doubled double quotes then collapse even inside single quotes: `"a""b"` gives `a"b`,
            // `'a""b'` gives `a"b`. The len > 1 test keeps a lone `"` from reaching Substring(1,
            // -1). Empty input is returned unchanged.
            int len = str.Length;
            if (len > 0)
            {
                char firstChar = str[0];

                if (firstChar == '\'' || firstChar == '"')
                {
                    if (len > 1 && firstChar == str[len-1])
                        str = str.Substring(1, len-2);
    
                    str = str.Replace(ESCAPED_QUOTE_CHARS, QUOTE_MARK.ToString());
                }
            }

            return str;
        }

        /// <summary>
        /// Gets if the end of the file has been reached.
        /// </summary>
        /// <remarks>NextLine() will block until either there is an existing line to read, in which case EOF would be false, or there are no more lines, in which case EOF would be true.</remarks>
        public bool EOF
        {
            get
            {
                // Checked before and after waiting so a worker failure reaches the caller as that
                // exception rather than as end of file.
                if (_parseException != null)
                    throw _parseException;

                lock (_parsedLineBuffer)
                {
                    if (_parsedLineBuffer.Count > 0)
                    {
                        if (_parseException != null)
                            throw _parseException;

                        return false;
                    }

                    // Waits only when nothing is pending and the worker is still running; Wait
                    // releases the lock so the worker can enqueue, and one pulse from Enqueue or
                    // completion is enough to re-evaluate.
                    if (_enqueueCount == _dequeueCount && !_parseComplete)
                        Monitor.Wait(_parsedLineBuffer);

                    if (_parseException != null)
                        throw _parseException;

                    // must have been pulsed
                    return (_enqueueCount == _dequeueCount && _parseComplete);
                }
            }
        }

        /// <summary>
        /// Retrieves the next available line from the CSV file.
        /// </summary>
        /// <returns>An array of strings, one for each value in the CSV file. May be empty if the the delimiter is only at the end of the line.</returns>
        /// <exception cref="System.InvalidOperationException">Thrown if there are no lines available (i.e. EOF is true) when this is called.</exception>
        public string[] NextLine()
        {
            lock (_parsedLineBuffer)
            {
                // Waits at most once; if woken by completion with the queue still empty, EOF is
                // true and InvalidOperationException is thrown. EOF re-enters this lock, which
                // Monitor allows on the owning thread.
                if (_parsedLineBuffer.Count == 0)
                {
                    if (!_parseComplete)
                        Monitor.Wait(_parsedLineBuffer);
                    _ = EOF ? throw new InvalidOperationException(UtilsRsrc.CSV_PARSE_EOF):0;
                }

                if (_parseException != null)
                    throw _parseException;

                // Incremented inside the lock with the Dequeue so EOF never sees the counts out of
                // step with the queue.
                Interlocked.Increment(ref _dequeueCount);
                return _parsedLineBuffer.Dequeue();
            }
        }

        /// <summary>
        /// Parses and enqueues a line read from the CSV data.
        /// </summary>
        private void Parse()
        {
            // No exception escapes the worker; it is stored and rethrown to the consumer by EOF or
            // NextLine.
            try
            {
                List<string> values = new List<string>();               
                int startSubstrPosition = 0;
                int substrLength = 0;
                bool inQuote = false;
                // gotValue true means the previous char was a delimiter or the start, so a quote
                // here opens a quoted field; at the end it also decides whether a trailing empty
                // value is added.
                bool gotValue = true;
                int j = 0;
                int i = 0;

                do
                {
                    i = 0;
                    bool getFirstValue = true;

                    ReadBufferBlock();

                    for (i = _currentPosition; i < _validBufferSize; i++)
                    {
                        char c = _buffer[i];

                        // Detection is retried at each position until a line break is found, so
                        // the first line break in the data fixes the delimiter.
                        if (!_hasDeterminedLineDelimiter)
                            DetectLineDelimiter(i);

                        if (!_allowUnTerminatedQuotes && c == QUOTE_MARK)
                        {
                            // quoting starts after delimiter so if we've just set it, or it's the first char go and look for closing quote
                            if (gotValue)
                            {
                                inQuote = true;

                                // keep searching until we find a closing character and then use that as the startSubstr..position
                                int j2 = i + 1;
                                // j2 holds the resume point, because an inner refill can end the
                                // for loop before the closing quote is found.
                                do
		                        {
                                    // j should be at previous closing quote, so we can continue looking for closing quote/separator now
                                    for (j = j2; j < _validBufferSize; j++)
		                            {
			                            char k = _buffer[j];

                        			    if (k == QUOTE_MARK)
                                        {
                                            // The quote is last in the buffer, so refill first to
                                            // see the char that follows it.
                                            if (j == _validBufferSize -1)
                                                ReadBufferBlock();
                                        
                                            if (j == _validBufferSize - 1)
                                            {
                                                // EOF after closing Quote and bad close sequence - but no more data to parse
                                                j++;
                                                inQuote = false;
                                                gotValue = false;
                                                break;
                                            }
                                            else if (IsMatch(_escapedQuotes, j))
                                            {
                                                // we're just seeing a pair of " in a row that are part of a field, not a field delimiter
                                                // skip second char and continue
                                                j++;
                                                continue;
                                            }
                                            // check if next string is what we're looking for
                                            else if (IsMatch(_closingSeparatorPattern, j))
                                            {
                                                // gone past closing quote
                                                j++;
                                                inQuote = false;
                                                break;
                                            }
                                            else if (_hasDeterminedLineDelimiter && IsMatch(_closingLineSeparatorPattern, j))
                                            {
                                                // gone past closing quote
                                                j++;

                                                inQuote = false;
                                                break;
                                            }
                                            else if (!_hasDeterminedLineDelimiter)
                                            {
                                                // first time through, so we haven't determined line delimiter yet but may actually be there
                                                DetectLineDelimiter(j + 1);
                                                if (_hasDeterminedLineDelimiter)
                                                {
                                                    j++;
                                                    inQuote = false;
                                                    break;
                                                }
                                                else
                                                    throw new UnterminatedQuoteException(string.Format(UtilsRsrc.CSV_PARSE_UNTERMINATED_QUOTE, _parsedLineBuffer.Count+1, j));
                                            }
                                            else
                                                throw new UnterminatedQuoteException(string.Format(UtilsRsrc.CSV_PARSE_UNTERMINATED_QUOTE, _parsedLineBuffer.Count+1, j));
                                        }
                                    }

                                    j2 = j;

                                    if (inQuote)
                                    {
                                        ReadBufferBlock();
                                        if (j2 == _validBufferSize)
                                            throw new UnterminatedQuoteException(string.Format(UtilsRsrc.CSV_PARSE_UNTERMINATED_QUOTE, _parsedLineBuffer.Count+1, j));
                                    }
                                }
                                while (inQuote);

                                // j is one past the closing quote; stepping back lets the for
                                // loop's i++ land on the delimiter, which the delimiter branch
                                // then matches.
                                j--;
                                i = j;
                                _currentPosition = j;
                            }
                        }
                        else if (_delimiterLength > 0 && IsMatch(_delimiter, i))
                        {
                            // we found another value
                            if (getFirstValue)
                                getFirstValue = false;

                            // The field text still includes any surrounding quotes;
                            // NormaliseString removes them.
                            string val = new string(_buffer, startSubstrPosition, (i - startSubstrPosition));
                            values.Add(CSVParser.NormaliseString(val));

                            startSubstrPosition = (i + _delimiterLength);

                            // the line terminator(the for loop ++) is only 1 character, whereas a line delimiter could be more
                            // so don't let the for loop quicken the end of buffer more than required
                            _currentPosition = _currentPosition + _delimiterLength - 1;
                            // For a two-char delimiter "||" found at i = 10, the next field starts
                            // at 12 and i becomes 11 so the loop increment reaches 12.
                            i = (i + _delimiterLength) - 1;
                            gotValue = true;
                        }
                        else if (_hasDeterminedLineDelimiter && IsMatch(_lineDelimiter, i))
                        {
                            if (getFirstValue)
                                getFirstValue = false;

                            string val = new string(_buffer, startSubstrPosition, (i - startSubstrPosition));
                            values.Add(CSVParser.NormaliseString(val));

                            startSubstrPosition = (i + _lineDelimiterLength);

                            _currentPosition = _currentPosition + _lineDelimiterLength - 1;
                            i = (i + _lineDelimiterLength) - 1;
                            gotValue = true;

                            // Enqueue copies the list into an array, so clearing it afterwards
                            // does not affect the queued line.
                            Enqueue(values);
                            values.Clear();
                        }
                        else
                            gotValue = false;
                        
                        _currentPosition++;    // ++ deferred to here in the case of a null reference at the beginning (empty record with , delim)
                    }

                    // Length of the partial field left at the end of the buffer after this pass.
                    substrLength = (i - startSubstrPosition);

                    if (substrLength > 0)
                    {
                        // copy unread data to beginning of the buffer for next read
                        int bufPos = 0;

                        if (getFirstValue)
                        {
                            // we need to read more to resolve another value
                            bufPos = _buffer.Length;
                        }

                        // A partial field already starting at 0 stays in place; the next read
                        // appends after it because _insertToBlockPosition still points past the
                        // valid data.
                        if (startSubstrPosition == 0)
                            _currentPosition = substrLength;
                        else
                        {
                            // Moves the partial field to the front so the next read appends to it
                            // and the field stays contiguous.
                            for (int j2 = startSubstrPosition; j2 < i; j2++)
                            {
                                _buffer[bufPos] = _buffer[j2];
                                bufPos++;
                            }

                            _currentPosition = bufPos;
                            _insertToBlockPosition = _currentPosition;
                        }

                        startSubstrPosition = 0;
                    }
                    else
                    {
                        // Nothing carried over, so the next read refills the buffer from index 0.
                        startSubstrPosition = 0;
                        _currentPosition = 0;
                        _insertToBlockPosition = 0;
                    }
                }
                while (!_endOfFile);

                // Final field of data that does not end with a line delimiter.
                if (substrLength > 0)
                    values.Add(CSVParser.NormaliseString(new string(_buffer, startSubstrPosition, _currentPosition)));

                // just append an empty value if we have a trailing delimiter on the last line. This will create more memory garbage but we only have to do this once
                if (values.Count > 0)
                {
                    if (gotValue)
                        values.Add(string.Empty);
                        
                    Enqueue(values);
                }

                // Completion is set under the lock and pulsed so waiters in EOF and NextLine wake
                // and see the end.
                lock (_parsedLineBuffer)
                {
                    _parseComplete = true;
                    Monitor.PulseAll(_parsedLineBuffer);
                }
            }
            catch(Exception e)
            {
                lock (_parsedLineBuffer)
                {
                    _parseException = e;
                    _parseComplete = true;
                    Monitor.PulseAll(_parsedLineBuffer);
                }
            }
        }

        /// <summary>
        /// Pulses only on the empty-to-one transition, since consumers wait only when the queue is
        /// empty.
        /// </summary>
        private void Enqueue(List<string> values)
        {
            lock (_parsedLineBuffer)
            {
                _parsedLineBuffer.Enqueue(values.ToArray());

                if (_parsedLineBuffer.Count == 1)
                    Monitor.PulseAll(_parsedLineBuffer);    // the queue was empty so some thread may be waiting for next value
                
                Interlocked.Increment(ref _enqueueCount);
            }
        }

        /// <summary>
        /// A multi-char pattern reaching the last buffer slot triggers a refill partway through the
        /// comparison.
        /// </summary>
        private bool IsMatch(char[] toMatch, int position)
        {
            int matchLength = toMatch.Length;

            for (int i = 0; i < matchLength; i++)
            {
                if ((position+i) > _buffer.Length || _buffer[position + i] != toMatch[i])
                    return false;

                if (matchLength > 1 && (position + i == _buffer.Length - 1))
                    ReadBufferBlock();
            }

            return true;
        }

        /// <summary>
        /// The first entry that matches wins; a position with no line break leaves the delimiter
        /// undetermined.
        /// </summary>
        private void DetectLineDelimiter(int position)
        {
            for(int j=0; j < this._lineDelimiters.Length; j++)
            {
                if (IsMatch(this._lineDelimiters[j].ToCharArray(), position))
                {
                    this._lineDelimiter = this._lineDelimiters[j].ToCharArray();
                    this._lineDelimiterLength = this._lineDelimiter.Length;
                    this._hasDeterminedLineDelimiter = true;

                    _closingLineSeparatorPattern = new char[_lineDelimiter.Length + 1];
                    _closingLineSeparatorPattern[0] = QUOTE_MARK;
                    _lineDelimiter.CopyTo(_closingLineSeparatorPattern, 1);

                    return;
                }
            }
        }

        /// <summary>
        /// StringReader.ReadBlock returns fewer chars than requested only at the end of the data,
        /// so a short read sets _endOfFile.
        /// </summary>
        private void ReadBufferBlock()
        {
            int toRead = 0;

            if (_insertToBlockPosition == 0)
                toRead = _buffer.Length;
            else
            {
                toRead = (_buffer.Length - _insertToBlockPosition);

                // increase the size of the buffer if the end of it is reached
                if (toRead < MIN_REFILL_BUFFER_SIZE)
                {
                    // For example, 1024 grows to 2048, then reads up to 2048 minus the valid chars
                    // already held.
                    Array.Resize(ref _buffer, _buffer.Length + BUFFER_SIZE);
                    toRead = _buffer.Length - _validBufferSize;
                }
            }

            int read = _reader.ReadBlock(_buffer, _insertToBlockPosition, toRead);

            _validBufferSize = _insertToBlockPosition + read;
            _insertToBlockPosition = _validBufferSize;
            // A read that exactly fills toRead as the data ends leaves _endOfFile false; the next
            // pass then reads 0 and sets it.
            _endOfFile = read != toRead;
        }

        // standard IDisposable idiom taken from http://msdn.microsoft.com/en-us/library/fs2xkftw.aspx

        /// <summary>
        /// Dispose the object.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose the object.
        /// </summary>
        /// <param name="disposing">If being called from <see cref="Dispose()" />, otherwise being called by runtime through destructor</param>
        protected virtual void Dispose(bool disposing)
        {
            // Join blocks until the whole input has been parsed; the finalizer path never joins.
            if (disposing)
            {
                _worker.Join();
                _worker = null;
            }
        }

        /// <summary>
        /// Cleanup object if not already done so.
        /// </summary>
        ~CSVParser()
        {
            Dispose(false);
        }
    }
}
