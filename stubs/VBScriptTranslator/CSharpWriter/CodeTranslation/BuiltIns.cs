// Stands in for the VBScriptTranslator library (not served by NuGet), written from its callers in 057:
// the built-in functions and constants of VBScript that translated code reaches in the runtime.
using System;
using System.Collections.Generic;

namespace VBScriptTranslator.CSharpWriter.CodeTranslation
{
    internal static class BuiltIns
    {
        internal class Function
        {
            public Function(int minimumArguments, int maximumArguments, bool isStatement = false)
            {
                MinimumArguments = minimumArguments;
                MaximumArguments = maximumArguments;
                IsStatement = isStatement;
            }

            public int MinimumArguments { get; }

            /// <summary>-1 where any number may follow.</summary>
            public int MaximumArguments { get; }

            /// <summary>Gives no value, so it can only be a statement (Randomize).</summary>
            public bool IsStatement { get; }
        }

        /// <summary>
        /// Each is the runtime member of the same name in upper case.
        /// </summary>
        public static readonly Dictionary<string, Function> Functions = new Dictionary<string, Function>(StringComparer.OrdinalIgnoreCase)
        {
            { "Abs", new Function(1, 1) }, { "Array", new Function(0, -1) }, { "Asc", new Function(1, 1) },
            { "AscW", new Function(1, 1) }, { "Atn", new Function(1, 1) }, { "CBool", new Function(1, 1) },
            { "CByte", new Function(1, 1) }, { "CCur", new Function(1, 1) }, { "CDate", new Function(1, 1) },
            { "CDbl", new Function(1, 1) }, { "Chr", new Function(1, 1) }, { "ChrW", new Function(1, 1) },
            { "CInt", new Function(1, 1) }, { "CLng", new Function(1, 1) }, { "Cos", new Function(1, 1) },
            { "CreateObject", new Function(1, 1) }, { "CSng", new Function(1, 1) }, { "CStr", new Function(1, 1) },
            { "Date", new Function(0, 0) }, { "DateAdd", new Function(3, 3) }, { "DateDiff", new Function(3, 5) },
            { "DatePart", new Function(2, 4) }, { "DateSerial", new Function(3, 3) }, { "DateValue", new Function(1, 1) },
            { "Day", new Function(1, 1) }, { "Escape", new Function(1, 1) }, { "Exp", new Function(1, 1) },
            { "Filter", new Function(2, 4) }, { "Fix", new Function(1, 1) }, { "FormatCurrency", new Function(1, 5) },
            { "FormatDateTime", new Function(1, 2) }, { "FormatNumber", new Function(1, 5) }, { "FormatPercent", new Function(1, 5) },
            { "Hex", new Function(1, 1) }, { "Hour", new Function(1, 1) }, { "InStr", new Function(2, 4) },
            { "InStrRev", new Function(2, 4) }, { "Int", new Function(1, 1) }, { "IsArray", new Function(1, 1) },
            { "IsDate", new Function(1, 1) }, { "IsEmpty", new Function(1, 1) }, { "IsNull", new Function(1, 1) },
            { "IsNumeric", new Function(1, 1) }, { "IsObject", new Function(1, 1) }, { "Join", new Function(1, 2) },
            { "LBound", new Function(1, 2) }, { "LCase", new Function(1, 1) }, { "Left", new Function(2, 2) },
            { "Len", new Function(1, 1) }, { "Log", new Function(1, 1) }, { "LTrim", new Function(1, 1) },
            { "Mid", new Function(2, 3) }, { "Minute", new Function(1, 1) }, { "Month", new Function(1, 1) },
            { "MonthName", new Function(1, 2) }, { "Now", new Function(0, 0) }, { "Oct", new Function(1, 1) },
            { "Randomize", new Function(0, 1, true) }, { "Replace", new Function(3, 6) }, { "RGB", new Function(3, 3) },
            { "Right", new Function(2, 2) }, { "Rnd", new Function(0, 1) }, { "Round", new Function(1, 2) },
            { "RTrim", new Function(1, 1) }, { "Second", new Function(1, 1) }, { "Sgn", new Function(1, 1) },
            { "Sin", new Function(1, 1) }, { "Space", new Function(1, 1) }, { "Split", new Function(1, 4) },
            { "Sqr", new Function(1, 1) }, { "StrComp", new Function(2, 3) }, { "String", new Function(2, 2) },
            { "StrReverse", new Function(1, 1) }, { "Tan", new Function(1, 1) }, { "Time", new Function(0, 0) },
            { "Timer", new Function(0, 0) }, { "TimeSerial", new Function(3, 3) }, { "TimeValue", new Function(1, 1) },
            { "Trim", new Function(1, 1) }, { "TypeName", new Function(1, 1) }, { "UBound", new Function(1, 2) },
            { "UCase", new Function(1, 1) }, { "Unescape", new Function(1, 1) }, { "VarType", new Function(1, 1) },
            { "Weekday", new Function(1, 2) }, { "WeekdayName", new Function(1, 3) }, { "Year", new Function(1, 1) }
        };

        /// <summary>
        /// The constants, as C# literals.
        /// </summary>
        public static readonly Dictionary<string, string> Constants = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "vbCr", "\"\\r\"" }, { "vbLf", "\"\\n\"" }, { "vbCrLf", "\"\\r\\n\"" }, { "vbNewLine", "\"\\r\\n\"" },
            { "vbTab", "\"\\t\"" }, { "vbNullChar", "\"\\0\"" }, { "vbNullString", "\"\"" }, { "vbBack", "\"\\b\"" },
            { "vbFormFeed", "\"\\f\"" }, { "vbVerticalTab", "\"\\v\"" },
            { "vbTrue", Number(-1) }, { "vbFalse", Number(0) }, { "vbUseDefault", Number(-2) },
            { "vbBinaryCompare", Number(0) }, { "vbTextCompare", Number(1) }, { "vbDatabaseCompare", Number(2) },
            { "vbUseSystemDayOfWeek", Number(0) }, { "vbSunday", Number(1) }, { "vbMonday", Number(2) },
            { "vbTuesday", Number(3) }, { "vbWednesday", Number(4) }, { "vbThursday", Number(5) },
            { "vbFriday", Number(6) }, { "vbSaturday", Number(7) },
            { "vbUseSystem", Number(0) }, { "vbFirstJan1", Number(1) }, { "vbFirstFourDays", Number(2) }, { "vbFirstFullWeek", Number(3) },
            { "vbGeneralDate", Number(0) }, { "vbLongDate", Number(1) }, { "vbShortDate", Number(2) },
            { "vbLongTime", Number(3) }, { "vbShortTime", Number(4) },
            { "vbEmpty", Number(0) }, { "vbNull", Number(1) }, { "vbInteger", Number(2) }, { "vbLong", Number(3) },
            { "vbSingle", Number(4) }, { "vbDouble", Number(5) }, { "vbCurrency", Number(6) }, { "vbDate", Number(7) },
            { "vbString", Number(8) }, { "vbObject", Number(9) }, { "vbError", Number(10) }, { "vbBoolean", Number(11) },
            { "vbVariant", Number(12) }, { "vbDataObject", Number(13) }, { "vbDecimal", Number(14) }, { "vbByte", Number(17) },
            { "vbArray", Number(8192) }, { "vbObjectError", Number(-2147221504) },
            { "vbBlack", Number(0) }, { "vbRed", Number(255) }, { "vbGreen", Number(65280) }, { "vbYellow", Number(65535) },
            { "vbBlue", Number(16711680) }, { "vbMagenta", Number(16711935) }, { "vbCyan", Number(16776960) },
            { "vbWhite", Number(16777215) }
        };

        private static string Number(int value)
        {
            return Parser.NumberLiteral(value >= short.MinValue && value <= short.MaxValue ? (object)(short)value : value);
        }
    }
}
