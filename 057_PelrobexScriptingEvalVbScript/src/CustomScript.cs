/*
 * A user-defined script function whose name and argument count are derived from the first line of
 * its code when they are not set explicitly. The Code setter trims the value and validates it, and
 * restores the previous code if validation throws.
 */
using System;

namespace Pelrobex.Scripting.Eval.VbScript
{
    public class CustomScript : Scripting.Common.Model.IFunction
    {
        private string _code;
        private string  _name;

        public string Name { 
            get
            {
                // The name is derived lazily, for example "Function Add(a, b)" gives "Add", and
                // the result is cached in _name.
                if (string.IsNullOrEmpty(_name))
                {
                    _name = GetFunctionNameFromCode(Code);
                }

                return _name;
            }
            set
            {
                _name = value.Trim();
            }
        }
        public string Code {
            get
            {
                return _code;
            }
            set
            {
                // Keeps the previous value so that a failing Validate leaves the object unchanged.
                var oldCode = _code;
                try
                {
                    _code = value.Trim();
                    Validate();
                }
                catch(Exception)
                {
                    _code = oldCode;
                    throw;
                }

            }
        }
        public int[] Arguments => new[] {ArgumentCount};

        public int Id { get; set; }

        public int ArgumentCount
        {
            get
            {
                if (string.IsNullOrEmpty(Code))
                {
                    return 0;
                }

                var firstParen = Code.IndexOf('(');
                // This is the first ')' in the code, not the last one.
                var lastParen = Code.IndexOf(')');
                // Only the first line is inspected; with no line break the whole code is that
                // line.
                var lastChar = Code.IndexOfAny(new[] { '\r', '\n' });
                if (lastChar == -1)
                {
                    lastChar = Code.Length;
                }
                if (firstParen == -1 && lastParen == -1)
                {
                    return 0;
                }

                // Throws when only one kind of parenthesis is present before the end of the first
                // line.
                if ((firstParen == -1 && lastParen < lastChar) 
                    || (lastParen == -1 && firstParen < lastChar))
                {
                    throw new Exception("");
                }

                // Takes everything from '(' up to the end of the first line. "Function Add(a, b)"
                // gives "(a, b)", which splits into 2; "(a)" gives 1.
                var parameters = Code.Substring(firstParen, lastChar - firstParen);

                if (parameters == "()")
                {
                    return 0;
                }

                return parameters.Split(',').Length;
            }
        }

        public static string GetFunctionNameFromCode(string functionHeader)
        {
            functionHeader = functionHeader.Trim();
            // The name lies between the first space and the next '(' or line break after it.
            int startIndex = functionHeader.IndexOf(' ');
            if(startIndex > 0)
            {
                var endIndex = functionHeader.IndexOfAny(new[] { '(', '\r', '\n' }, startIndex);
                return functionHeader.Substring(startIndex, endIndex - startIndex).Trim();
            }

            // Code with no space, or one starting with a space after trimming, gives an empty
            // name.
            return string.Empty;
        }

        /// <summary>
        /// Always returns true.
        /// </summary>
        public bool Validate()
        {
            return true;
        }
    }
}
