namespace Pelrobex.Scripting.Common.Model
{
    /// <summary>
    /// One argument of a function as a function list shows it: its name, whether it may be left
    /// out, and whether it takes any number of values.
    /// </summary>
    public class FunctionArgument
    {
        public FunctionArgument(string name, bool isOptional, bool isParamArray)
        {
            Name = name;
            IsOptional = isOptional;
            IsParamArray = isParamArray;
        }

        public string Name              { get; }
        public bool IsOptional          { get; }
        public bool IsParamArray        { get; }
    }
}
