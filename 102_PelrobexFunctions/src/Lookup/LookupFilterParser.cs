/*
 * Turns a lookup's filter clause into a LookupEntryFilter tree in two passes. The constructor
 * tokenises the whole clause into a list that ends with an End token. A recursive descent then
 * walks that list through the shared _position cursor: ParseExpression handles OR, ParseTerm
 * handles AND, ParseFactor handles parentheses and ParsePredicate handles a single column test, so
 * AND binds tighter than OR. Lexical and syntax errors alike are raised through Error as
 * LookupException with the lookup id as the first format argument, and reported positions are
 * 1-based character offsets.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Pelrobex.Data.Repository.Lookups;

using System.Diagnostics.CodeAnalysis;

namespace Pelrobex.Functions.Lookup
{
  /// <summary>
  /// Translates the filter clause of a lookup into the <see cref="LookupEntryFilter"/>
  /// predicate tree. The grammar is a small subset: comparisons
  /// (= &lt;&gt; != &lt; &lt;= &gt; &gt;=), AND / OR / NOT, parentheses,
  /// IS [NOT] NULL, [NOT] IN (...) and [NOT] LIKE. Columns must be known lookup entry
  /// columns, and named columns may only be compared with literals.
  /// </summary>
  [SuppressMessage( "Performance", "CA1831:Use AsSpan instead of Substring", Justification = "Netstandard2.0..." )]
  internal sealed class LookupFilterParser
  {
    /// <summary>
    /// A filter cannot nest (parentheses) deeper than this, guarding the recursive descent
    /// against a malformed - or hostile - expression exhausting the stack.
    /// </summary>
    private const int MAX_NESTING_DEPTH = 32;

    /// <summary>
    /// The most values a single IN (...) list may hold.
    /// </summary>
    private const int MAX_IN_VALUES = 1000;

    /// <summary>
    /// The most characters of an echoed token carried into a filter error message, bounding
    /// the length of that message.
    /// </summary>
    private const int MAX_ECHOED_TOKEN_LENGTH = 30;

    /// <summary>
    /// Single characters the tokeniser matches against the raw clause text; the string constants
    /// below are the token texts and keywords the parser compares tokens with.
    /// </summary>
    private const char QUOTE = '\'';

    private const char OPEN_PAREN = '(';

    private const char CLOSE_PAREN = ')';

    private const char COMMA = ',';

    private const char DECIMAL_POINT = '.';

    private const char MINUS = '-';

    private const char UNDERSCORE = '_';

    private const string SYMBOL_OPEN_PAREN = "(";

    private const string SYMBOL_CLOSE_PAREN = ")";

    private const string OPERATOR_EQUAL = "=";

    private const string OPERATOR_NOT_EQUAL = "<>";

    private const string OPERATOR_NOT_EQUAL_ALTERNATE = "!=";

    private const string OPERATOR_LESS_THAN = "<";

    private const string OPERATOR_LESS_THAN_OR_EQUAL = "<=";

    private const string OPERATOR_GREATER_THAN = ">";

    private const string OPERATOR_GREATER_THAN_OR_EQUAL = ">=";

    private const string KEYWORD_AND = "and";

    private const string KEYWORD_OR = "or";

    private const string KEYWORD_NOT = "not";

    private const string KEYWORD_LIKE = "like";

    private const string KEYWORD_IS = "is";

    private const string KEYWORD_NULL = "null";

    private const string KEYWORD_IN = "in";

    /// <summary>
    /// The identifier echoed in parse errors, so a filter that will not parse
    /// reports the lookup whose definition broke rather than a bare syntax fault.
    /// </summary>
    private readonly string _lookupId;

    /// <summary>
    /// The complete token stream, produced once in the constructor; when built by Tokenise its last
    /// element is always the End token.
    /// </summary>
    private readonly List<Token> _tokens;

    /// <summary>
    /// Index of the next unconsumed token in _tokens. Each Expect method advances it by one on
    /// success.
    /// </summary>
    private int _position;

    /// <summary>
    /// How many parenthesised groups currently enclose the expression being parsed.
    /// </summary>
    private int _depth;

    private LookupFilterParser( string clause, string lookupId )
    {
      // Assigned before tokenising because Tokenise can already throw through Error, which reads
      // _lookupId into the message.
      _lookupId = lookupId;
      _tokens = Tokenise( clause );
    }

    /// <summary>
    /// Parses the optional filter of a lookup, where lookupId identifies the lookup each
    /// parse error belongs to.
    /// </summary>
    public static LookupEntryFilter Parse( string clause, string lookupId )
    {
      // An absent or blank clause means no filter, so null is returned instead of an empty group.
      if ( string.IsNullOrWhiteSpace( clause ) )
      {
        return null;
      }

      LookupFilterParser parser = new LookupFilterParser( clause, lookupId );
      LookupEntryFilter filter = parser.ParseExpression();

      // Without this check, trailing input would be silently ignored: for "Code = 1 )",
      // ParseExpression stops at the stray parenthesis and the filter would still be returned.
      parser.ExpectEnd();

      return filter;
    }

    private LookupEntryFilter ParseExpression()
    {
      // A lone term is returned unwrapped, so "Code = 1" yields a comparison rather than a
      // one-operand Or group.
      LookupEntryFilter first = ParseTerm();

      if ( !IsKeyword( KEYWORD_OR ) )
      {
        return first;
      }

      // Successive ORs collect into one flat group: "a = 1 or b = 2 or c = 3" gives a single Or
      // with three operands, not nested pairs.
      List<LookupEntryFilter> operands = new List<LookupEntryFilter>() { first };

      while ( IsKeyword( KEYWORD_OR ) )
      {
        _position++;

        operands.Add( ParseTerm() );
      }

      return new LookupEntryFilterGroup( LookupEntryFilterLogicalOperator.Or, operands );
    }

    private LookupEntryFilter ParseTerm()
    {
      // Called from ParseExpression, so "a = 1 or b = 2 and c = 3" becomes Or(a = 1, And(b = 2, c
      // = 3)).
      LookupEntryFilter first = ParseFactor();

      if ( !IsKeyword( KEYWORD_AND ) )
      {
        return first;
      }

      List<LookupEntryFilter> operands = new List<LookupEntryFilter>() { first };

      while ( IsKeyword( KEYWORD_AND ) )
      {
        _position++;

        operands.Add( ParseFactor() );
      }

      return new LookupEntryFilterGroup( LookupEntryFilterLogicalOperator.And, operands );
    }

    private LookupEntryFilter ParseFactor()
    {
      if ( Current.Type == TokenType.OpenParen )
      {
        // Checked before incrementing, so 32 enclosing groups are allowed and the 33rd opening
        // parenthesis throws. On any exception the counter is not restored, but the parser
        // instance is discarded anyway.
        if ( _depth == MAX_NESTING_DEPTH )
        {
          throw Error( FunctionsRsrc.LOOKUP_FILTER_TOO_COMPLEX, MAX_NESTING_DEPTH );
        }

        _depth++;

        _position++;

        LookupEntryFilter group = ParseExpression();

        ExpectSymbol( TokenType.CloseParen, SYMBOL_CLOSE_PAREN );

        _depth--;

        return group;
      }

      return ParsePredicate();
    }

    private LookupEntryFilter ParsePredicate()
    {
      // A predicate must start with a column, so a literal on the left, as in "1 = Code", fails
      // with the column-expected error.
      string columnName = ExpectColumn();

      if ( IsKeyword( KEYWORD_IS ) )
      {
        _position++;

        return ParseNullTest( columnName );
      }

      if ( IsKeyword( KEYWORD_IN ) )
      {
        _position++;

        return ParseInList( columnName );
      }

      // After a column, NOT is accepted only in front of LIKE; any other word following it fails
      // in ExpectKeyword.
      if ( IsKeyword( KEYWORD_NOT ) )
      {
        _position++;

        ExpectKeyword( KEYWORD_LIKE );

        return new LookupEntryFilterComparison( columnName, LookupEntryFilterComparisonOperator.NotLike, ExpectValue() );
      }

      if ( IsKeyword( KEYWORD_LIKE ) )
      {
        _position++;

        return new LookupEntryFilterComparison( columnName, LookupEntryFilterComparisonOperator.Like, ExpectValue() );
      }
      
      // With no keyword matched, the next token must be a comparison operator; keywords are
      // identifier tokens, so they never collide with operator tokens.
      LookupEntryFilterComparisonOperator comparisonOperator = ExpectComparisonOperator();

      return new LookupEntryFilterComparison( columnName, comparisonOperator, ExpectValue() );
    }

    private LookupEntryFilter ParseNullTest( string columnName )
    {
      bool isNull = true;

      if ( IsKeyword( KEYWORD_NOT ) )
      {
        _position++;

        isNull = false;
      }

      ExpectKeyword( KEYWORD_NULL );

      return new LookupEntryFilterNull( columnName, isNull );
    }

    private LookupEntryFilter ParseInList( string columnName )
    {
      // Remembers where the list begins, so the too-many-values error points at the list rather
      // than at the value that overflowed it.
      int listStarted = Current.Position;

      ExpectSymbol( TokenType.OpenParen, SYMBOL_OPEN_PAREN );

      // At least one value is required, so an empty "()" fails in ExpectValue.
      List<string> values = new List<string>() { ExpectValue() };

      while ( Current.Type == TokenType.Comma )
      {
        _position++;

        // Tested after the comma is consumed and before the next value is read: with 1000 values
        // already held, a further comma throws. A trailing comma such as "(1,)" fails in
        // ExpectValue instead.
        if ( values.Count == MAX_IN_VALUES )
        {
          throw Error( FunctionsRsrc.LOOKUP_FILTER_TOO_MANY_VALUES, listStarted, MAX_IN_VALUES );
        }

        values.Add( ExpectValue() );
      }

      ExpectSymbol( TokenType.CloseParen, SYMBOL_CLOSE_PAREN );

      return new LookupEntryFilterIn( columnName, values );
    }

    /// <summary>
    /// Clamps to the last token, which is the End token, so reads past the end keep returning End.
    /// Errors then describe the end of the filter instead of indexing out of range.
    /// </summary>
    private Token Current => _tokens[ _position < _tokens.Count ? _position : _tokens.Count - 1 ];

    private bool IsKeyword( string keyword )
    {
      Token token = Current;

      // Matching is case-insensitive and applies only to identifier tokens, so a quoted literal
      // such as 'or' is never taken for a keyword.
      return token.Type == TokenType.Identifier && string.Equals( token.Text, keyword, StringComparison.OrdinalIgnoreCase );
    }

    private string ExpectColumn()
    {
      Token token = Current;

      if ( token.Type != TokenType.Identifier )
      {
        throw Error( FunctionsRsrc.LOOKUP_FILTER_COLUMN_EXPECTED, token.Position, Describe( token ) );
      }

      LookupEntryColumn column;

      // Unknown names are rejected here. The name returned is the one held by the resolved column,
      // not the token text as typed.
      if ( !LookupEntryColumns.TryGetByColumnName( token.Text, out column ) )
      {
        throw Error( FunctionsRsrc.LOOKUP_FILTER_UNKNOWN_COLUMN, Truncate( token.Text ), token.Position );
      }

      _position++;

      return column.ColumnName;
    }

    private string ExpectValue()
    {
      Token token = Current;

      if ( token.Type != TokenType.TextLiteral && token.Type != TokenType.NumberLiteral )
      {
        throw Error( FunctionsRsrc.LOOKUP_FILTER_VALUE_EXPECTED, token.Position, Describe( token ) );
      }

      _position++;

      // Numbers are returned as their source text, sign included (for example "-1.5"). Text
      // literals arrive without their quotes and with doubled quotes collapsed.
      return token.Text;
    }

    private LookupEntryFilterComparisonOperator ExpectComparisonOperator()
    {
      Token token = Current;

      if ( token.Type == TokenType.Operator )
      {
        LookupEntryFilterComparisonOperator comparisonOperator;

        switch ( token.Text )
        {
          case OPERATOR_EQUAL:
            comparisonOperator = LookupEntryFilterComparisonOperator.Equal;
            break;

          case OPERATOR_NOT_EQUAL:
          // Both spellings produce the same NotEqual operator.
          case OPERATOR_NOT_EQUAL_ALTERNATE:
            comparisonOperator = LookupEntryFilterComparisonOperator.NotEqual;
            break;

          case OPERATOR_LESS_THAN:
            comparisonOperator = LookupEntryFilterComparisonOperator.LessThan;
            break;

          case OPERATOR_LESS_THAN_OR_EQUAL:
            comparisonOperator = LookupEntryFilterComparisonOperator.LessThanOrEqual;
            break;

          case OPERATOR_GREATER_THAN:
            comparisonOperator = LookupEntryFilterComparisonOperator.GreaterThan;
            break;

          case OPERATOR_GREATER_THAN_OR_EQUAL:
            comparisonOperator = LookupEntryFilterComparisonOperator.GreaterThanOrEqual;
            break;

          default:
            throw Error( FunctionsRsrc.LOOKUP_FILTER_OPERATOR_EXPECTED, token.Position, Describe( token ) );
        }

        _position++;

        return comparisonOperator;
      }

      throw Error( FunctionsRsrc.LOOKUP_FILTER_OPERATOR_EXPECTED, token.Position, Describe( token ) );
    }

    private void ExpectKeyword( string keyword )
    {
      Token token = Current;

      if ( !IsKeyword( keyword ) )
      {
        // The expected keyword becomes format argument {1}, ahead of the position and the
        // description of the token actually found.
        throw Error( FunctionsRsrc.LOOKUP_FILTER_KEYWORD_EXPECTED, keyword, token.Position, Describe( token ) );
      }

      _position++;
    }

    private void ExpectSymbol( TokenType tokenType, string symbol )
    {
      Token token = Current;

      if ( token.Type != tokenType )
      {
        throw Error( FunctionsRsrc.LOOKUP_FILTER_SYMBOL_EXPECTED, symbol, token.Position, Describe( token ) );
      }

      _position++;
    }

    private void ExpectEnd()
    {
      Token token = Current;

      // Only checks; it does not advance, since nothing follows.
      if ( token.Type != TokenType.End )
      {
        throw Error( FunctionsRsrc.LOOKUP_FILTER_UNEXPECTED_TOKEN, token.Position, Describe( token ) );
      }
    }

    private List<Token> Tokenise( string clause )
    {
      List<Token> tokens = new List<Token>();

      int index = 0;

      while ( index < clause.Length )
      {
        char character = clause[ index ];

        if ( char.IsWhiteSpace( character ) )
        {
          index++;

          continue;
        }

        // The 1-based position of the token starting at this character, used by every error that
        // points at it.
        int position = index + 1;

        if ( character == QUOTE )
        {
          tokens.Add( ReadTextLiteral( clause, ref index ) );

          continue;
        }

        // A minus sign starts a number only when a digit follows it directly. "-5" is one number,
        // while "- 5" or "-a" reach ReadOperator, get null and throw as an invalid character.
        if ( IsDigit( character ) || ( character == MINUS && index + 1 < clause.Length && IsDigit( clause[ index + 1 ] ) ) )
        {
          tokens.Add( ReadNumberLiteral( clause, ref index ) );

          continue;
        }

        if ( IsIdentifierStart( character ) )
        {
          tokens.Add( ReadIdentifier( clause, ref index ) );

          continue;
        }

        // These three characters always form single-character tokens.
        if ( character == OPEN_PAREN || character == CLOSE_PAREN || character == COMMA )
        {
          tokens.Add( new Token( SymbolTokenType( character ), character.ToString(), position ) );

          index++;

          continue;
        }

        // Two-character operators (<=, >=, <>, !=) are tried before the single <, > and =.
        Token operatorToken = ReadOperator( clause, ref index );

        if ( operatorToken != null )
        {
          tokens.Add( operatorToken );

          continue;
        }

        // Reached for any character no reader accepts, such as a lone '!', a '-' not followed by a
        // digit, or a leading '.'.
        throw Error( FunctionsRsrc.LOOKUP_FILTER_INVALID_CHARACTER, character, position );
      }

      // Positioned one past the last character: a 10-character clause gives End position 11.
      tokens.Add( new Token( TokenType.End, string.Empty, clause.Length + 1 ) );

      return tokens;
    }

    private Token ReadTextLiteral( string clause, ref int index )
    {
      // Index of the opening quote, which also becomes the reported position of the literal and of
      // the unterminated-text error.
      int start = index;

      StringBuilder builder = new StringBuilder();

      index++;

      while ( index < clause.Length )
      {
        char character = clause[ index ];

        if ( character != QUOTE )
        {
          builder.Append( character );

          index++;

          continue;
        }

        // A doubled quote is an embedded quote; a single quote closes the literal.
        if ( index + 1 < clause.Length && clause[ index + 1 ] == QUOTE )
        {
          // For example, 'O''Brien' yields the text O'Brien.
          builder.Append( QUOTE );

          index += 2;

          continue;
        }

        index++;

        return new Token( TokenType.TextLiteral, builder.ToString(), start + 1 );
      }

      // The input ran out before a closing quote. This is an instance method because Error needs
      // _lookupId.
      throw Error( FunctionsRsrc.LOOKUP_FILTER_UNTERMINATED_TEXT, start + 1 );
    }

    private static Token ReadNumberLiteral( string clause, ref int index )
    {
      int start = index;

      bool seenPoint = false;

      if ( clause[ index ] == MINUS )
      {
        index++;
      }

      while ( index < clause.Length )
      {
        char character = clause[ index ];

        if ( IsDigit( character ) )
        {
          index++;

          continue;
        }

        // A point is taken once and only when a digit follows it. "3.25" is one number; for
        // "1.5.2", "1.5" is read and the second point then throws as an invalid character; for
        // "3.", "3" is read and the point throws.
        if ( character == DECIMAL_POINT && !seenPoint && index + 1 < clause.Length && IsDigit( clause[ index + 1 ] ) )
        {
          seenPoint = true;

          index++;

          continue;
        }

        break;
      }

      return new Token( TokenType.NumberLiteral, clause.Substring( start, index - start ), start + 1 );
    }

    private static Token ReadIdentifier( string clause, ref int index )
    {
      int start = index;

      // Identifiers are ASCII letters, digits and underscores starting with a letter or
      // underscore, so "a1" is one identifier while "1a" becomes the number 1 followed by the
      // identifier a.
      while ( index < clause.Length && IsIdentifierPart( clause[ index ] ) )
      {
        index++;
      }

      return new Token( TokenType.Identifier, clause.Substring( start, index - start ), start + 1 );
    }

    private static Token ReadOperator( string clause, ref int index )
    {
      int start = index;

      char character = clause[ index ];

      switch ( character )
      {
        case '=':
          index++;

          return new Token( TokenType.Operator, OPERATOR_EQUAL, start + 1 );

        // '>' is tested before '=' after '<', giving "<>" and "<=" precedence over a lone "<".
        case '<':
          index++;

          if ( index < clause.Length && clause[ index ] == '>' )
          {
            index++;

            return new Token( TokenType.Operator, OPERATOR_NOT_EQUAL, start + 1 );
          }

          if ( index < clause.Length && clause[ index ] == '=' )
          {
            index++;

            return new Token( TokenType.Operator, OPERATOR_LESS_THAN_OR_EQUAL, start + 1 );
          }

          return new Token( TokenType.Operator, OPERATOR_LESS_THAN, start + 1 );

        case '>':
          index++;

          if ( index < clause.Length && clause[ index ] == '=' )
          {
            index++;

            return new Token( TokenType.Operator, OPERATOR_GREATER_THAN_OR_EQUAL, start + 1 );
          }

          return new Token( TokenType.Operator, OPERATOR_GREATER_THAN, start + 1 );

        case '!':
          if ( index + 1 < clause.Length && clause[ index + 1 ] == '=' )
          {
            index += 2;

            return new Token( TokenType.Operator, OPERATOR_NOT_EQUAL_ALTERNATE, start + 1 );
          }

          // A '!' not followed by '=' returns null with index unmoved, so Tokenise reports it as
          // an invalid character.
          return null;
      }

      // Any other character also leaves index unmoved and returns null.
      return null;
    }

    private static TokenType SymbolTokenType( char character )
    {
      if ( character == OPEN_PAREN )
      {
        return TokenType.OpenParen;
      }

      if ( character == CLOSE_PAREN )
      {
        return TokenType.CloseParen;
      }

      // Only called with '(', ')' or ',', so the fallthrough always means a comma.
      return TokenType.Comma;
    }

    private static bool IsDigit( char character )
    {
      // ASCII digits only, unlike char.IsDigit, which also accepts other Unicode decimal digits.
      return character >= '0' && character <= '9';
    }

    private static bool IsIdentifierStart( char character )
    {
      return ( character >= 'a' && character <= 'z' ) || ( character >= 'A' && character <= 'Z' ) || character == UNDERSCORE;
    }

    private static bool IsIdentifierPart( char character )
    {
      return IsIdentifierStart( character ) || IsDigit( character );
    }

    private LookupException Error( string format, params object[] arguments )
    {
      // Shifts the caller's arguments up by one so the lookup id is placeholder {0}. Error(format,
      // 5, "[x]") formats with {0} as the id, {1} as 5 and {2} as "[x]".
      object[] message = new object[ arguments.Length + 1 ];

      message[ 0 ] = _lookupId;

      Array.Copy( arguments, 0, message, 1, arguments.Length );

      return new LookupException( string.Format( format, message ) );
    }

    private static string Describe( Token token )
    {
      // Literals and the end of input are described by fixed resource text, not by their content.
      // Identifiers, operators and symbols are echoed in brackets after truncation.
      switch ( token.Type )
      {
        case TokenType.TextLiteral:
          return FunctionsRsrc.LOOKUP_FILTER_FOUND_TEXT;

        case TokenType.NumberLiteral:
          return FunctionsRsrc.LOOKUP_FILTER_FOUND_NUMBER;

        case TokenType.End:
          return FunctionsRsrc.LOOKUP_FILTER_FOUND_END;

        default:
          return "[" + Truncate( token.Text ) + "]";
      }
    }

    /// <summary>
    /// Caps a token quoted in a parse error, so a long unknown column name or identifier
    /// echoed back does not reproduce a large part of the filter in the exception message.
    /// </summary>
    private static string Truncate( string text )
    {
      // A 40-character name becomes its first 30 characters followed by "...".
      return text.Length <= MAX_ECHOED_TOKEN_LENGTH ? text : text.Substring( 0, MAX_ECHOED_TOKEN_LENGTH ) + "...";
    }

    private enum TokenType
    {
      Identifier,
      TextLiteral,
      NumberLiteral,
      Operator,
      OpenParen,
      CloseParen,
      Comma,
      End
    }

    /// <summary>
    /// One lexical unit. Text holds the normalised content: literals have their quotes removed, and
    /// operators hold their canonical spelling.
    /// </summary>
    private sealed class Token
    {
      public Token( TokenType type, string text, int position )
      {
        Type = type;

        Text = text;

        Position = position;
      }

      public TokenType Type
      {
        get;
      }

      public string Text
      {
        get;
      }

      /// <summary>
      /// 1-based offset of the token's first character in the clause; for a text literal, that is
      /// the opening quote.
      /// </summary>
      public int Position
      {
        get;
      }
    }
  }
}
