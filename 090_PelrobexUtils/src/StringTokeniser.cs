using System;
using System.Collections.Generic;

namespace Pelrobex.Utils
{
    /// <summary>
    /// Acts as its own enumerator, so two loops over one instance share the cursor. ParseString
    /// must run before enumerating or reading Count.
    /// </summary>
    public class StringTokeniser : IEnumerable<StringTokeniserToken>, IEnumerator<StringTokeniserToken>
    {
        private const char TOKEN_DELIMITER = '|';

        private readonly bool _spaceDelimitedTokens;
        private StringTokeniserToken[] _parsedTokens;
        private int _cursor = -1;

        public StringTokeniser(string tokens, bool spaceDelimitedTokens)
        {
            _spaceDelimitedTokens = spaceDelimitedTokens;
            // The token list is split on '|', and empty entries are dropped. Tokens are matched
            // against the lower-cased expression, so a token holding upper-case letters never
            // matches.
            this.Tokens = tokens.Split(new[] { TOKEN_DELIMITER }, StringSplitOptions.RemoveEmptyEntries);
        }
        public string[] Tokens { get; private set; }

        public int Count
        {
            get { return _parsedTokens.Length; }
        }

        public void ParseString(string expression)
        {
            List<StringTokeniserToken> parsedTokens = new List<StringTokeniserToken>();

            int currptr = 0;
            int tokenCount = this.Tokens.Length;


            // a copy of the target string that we can change the case without damaging the original
            string normalisedExpression = expression.ToLowerInvariant();

            int slen = expression.Length;
            // Matching uses indexes into the lower-cased copy but takes substrings from the
            // original. That only works while both have the same length.
            if (slen != normalisedExpression.Length)
            {
                throw new Exception(string.Format("Normalised expression [{0}] is different length to actual expression[{1}].",
                    normalisedExpression, expression));
            }

            int inQuote = 0;            //0=out, 1=in,
            char quoteChar = ' ';       // in=stores the quote char
            bool prevIsQuote = false;

            bool spaceSep = false;
            int spaceSepIndex = 0;
            int i = 0;

            for (i = 0; i < slen; i++)
            {
                bool addOperator = false;

                char thisChar = normalisedExpression[i];

                // if we have space-separated tokens, this is our first chance to update teh 'spaceSep' flag
                // as it might be needed in the 'if's below, moot as we will roll it in a bit down the track
                // but... quick enough now
                if (_spaceDelimitedTokens)
                {
                    // A space inside quotes does not count as a separator.
                    if (thisChar == ' ' && inQuote==0)
                    {
                        spaceSep = true;
                    }
                }

                // first, if we encounter quotes that we *not* within a quote. it means we are starting a quote section
                // quotes included in tokens
                if (thisChar == '"' || thisChar=='\'')
                {
                    // The closing quote must be the same character that opened the section. The
                    // other quote character inside it is treated as plain text.
                    if (inQuote == 0)
                    {
                        inQuote = 1;
                        quoteChar = thisChar;
                    }
                    else if (inQuote == 1 && quoteChar == thisChar && !prevIsQuote)
                    {
                        // The quote that opens a section is not counted as a previous quote, so
                        // '' opens and closes an empty literal.
                        inQuote = 0;
                    }
                }
                else if (inQuote == 0)       // we check the tokens only if are NOT inside a quote.
                {
                    // go through all the tokens to match... we start with '<=' and then '='
                    // as it is easier... i hope/think
                    for (int tptr = 0; tptr < tokenCount; tptr++)
                    {
                        // Tokens are tried in list order and the first full match wins. Put longer
                        // tokens first, e.g. "<=" before "=", or "<" will match first.
                        string tk = this.Tokens[tptr];
                        int tlen = tk.Length;

                        // for each token... iterate through the whole token (not all of the
                        // remaining string as it is not needed.  - too significant??
                        for (int tok_ptr = 0; tok_ptr < tlen; tok_ptr++)
                        {
                            // make sure we haven't walked off the end
                            if (i + tok_ptr <= slen - 1)
                            {
                                // if we are checking against at least 2 characters
                                // and at the end of those two (or more) characters
                                // and the second last character is a letter (A-Za-z, only)
                                // and the last character is NOT a space
                                // then we are outside the 'terminating character'
                                // ie: given two 'or' and 'order s.no' is different to 'ors.no'
                                if ((normalisedExpression[i + tok_ptr] != tk[tok_ptr]) ||
                                    ((tok_ptr == 0) && (tlen > 1) && char.IsLetter(tk[0]) &&
                                    (i > 0) && char.IsLetterOrDigit(normalisedExpression[i - 1])) ||
                                    ((tlen > 1) && (tok_ptr + 1 == tlen) &&
                                    char.IsLetter(tk[tok_ptr]) &&
                                    ((i + tok_ptr + 1) < slen) &&
                                    normalisedExpression[i + tok_ptr + 1] != ' '))
                                {
                                    // A multi-character token that ends in a letter needs a space
                                    // or the end of input after it. With "or", "or x" gives an
                                    // operator, but "ors.no" does not.
                                    break;
                                }

                                if (tlen - 1 == tok_ptr)
                                {
                                    // ok, we are about to add a token, but... should we still ignore it?
                                    // first, if we are space-separated, and we have not seen any space, then we are not
                                    // a valid operator, ignore the token
                                    if ((spaceSep && _spaceDelimitedTokens) ||
                                        (i == 0 || !_spaceDelimitedTokens))
                                    {
                                        // This stays false unless the match is at position 0. So
                                        // the statement test below reduces to spaceSep whenever i
                                        // is not 0.
                                        bool lastCharIsSpace = false;
                                        // now, if we have space-separated tokens, and we are the first token
                                        // or if we have not the very first token, we can go on
                                        if (_spaceDelimitedTokens && i == 0)
                                        {
                                            // first, if we are at the end of the input stream
                                            if (i + tok_ptr == slen - 1)
                                            {
                                                // we are at the end
                                                lastCharIsSpace = true;
                                            }
                                            else
                                            {
                                                // not at the end, check for spaec character
                                                lastCharIsSpace = (normalisedExpression[i + tok_ptr + 1] == ' ');
                                            }
                                        }

                                        // There is no statement before an operator found at
                                        // position 0.
                                        if (i != 0)
                                        {
                                            // when we are parsing space-delimited tokens, we eed to have seen a
                                            // space separating the statements and operators from each other
                                            if ((_spaceDelimitedTokens && spaceSep && !lastCharIsSpace) || (!_spaceDelimitedTokens))
                                            {
                                                var st = new StringTokeniserToken()
                                                {
                                                    TokenType = StringTokeniserTokenType.Statement,
                                                    Value = expression.Substring(currptr, i - currptr).Trim()
                                                };
                                                parsedTokens.Add(st);
                                            }
                                        }
                                        // regardless, we have found an operator, so store it.
                                        var so = new StringTokeniserToken()
                                        {
                                            TokenType = StringTokeniserTokenType.Operator,
                                            Value = expression.Substring(i, tlen).Trim()
                                        };

                                        parsedTokens.Add(so);

                                        // Parsing resumes after the operator. The loop's i++
                                        // brings i back to currptr.
                                        currptr = i + tok_ptr + 1;
                                        i = currptr - 1;
                                        addOperator = true;
                                        // Each later operator needs its own fresh space before it,
                                        // counted after the previous operator.
                                        spaceSep = false;
                                        // Only the character loop stops here. The check on
                                        // addOperator below stops the token loop.
                                        break;
                                    }
                                }
                            }
                        }

                        if (addOperator)
                        {
                            break;
                        }
                    }
                }

                // Only a single quote sets this flag, so only '' acts as an escape, not "".
                prevIsQuote = thisChar == '\'' && inQuote == 0;
            }


            // Any text after the last operator becomes a final statement. Empty input, or input
            // ending on an operator, adds nothing.
            if (i > currptr)
            {
                var st = new StringTokeniserToken()
                {
                    TokenType = StringTokeniserTokenType.Statement,
                    Value = expression.Substring(currptr).Trim()
                };
                parsedTokens.Add(st);
            }

            _parsedTokens = parsedTokens.ToArray();
        }

        #region IEnumerable

        public IEnumerator<StringTokeniserToken> GetEnumerator()
        {
            Reset();
            return this;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            Reset();
            return this;
        }

        #endregion IEnumerable

        #region IEnumerator

        public StringTokeniserToken Current
        {
            get
            {
                // ensure we are past the start of the enumeration
                if (_cursor > _parsedTokens.Length - 1)
                {
                    throw new InvalidOperationException("Enumeration already finished.");
                }
                else if (_cursor == -1)
                {
                    throw new InvalidOperationException("Enumeration not started.");
                }
                return _parsedTokens[_cursor];
            }
        }

        public void Dispose()
        {
            // nothing...
        }

        object System.Collections.IEnumerator.Current
        {
            get { return Current; }
        }

        public bool MoveNext()
        {
            // The cursor keeps climbing on every call after the end. Only Reset brings it back to
            // -1.
            _cursor++;

            // see if we are beyond end
            if (_cursor > _parsedTokens.Length - 1)
            {
                return false;
            }

            return true;
        }

        public void Reset()
        {
            // Re-running ParseString does not reset the cursor, so call Reset before enumerating
            // again.
            _cursor = -1;
        }

        #endregion IEnumerator
    }
}
