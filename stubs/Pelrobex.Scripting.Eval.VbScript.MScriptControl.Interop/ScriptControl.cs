// Stand-in for the interop types of the Windows Script Control (msscript.ocx): the members 057's
// MSScriptControlWrapper calls. The COM server is not on this machine, so creating the control fails
// as it does on Windows when the class is not registered (REGDB_E_CLASSNOTREG).
using System.Runtime.InteropServices;

namespace Pelrobex.Scripting.Eval.VbScript.MScriptControl.Interop
{
    public interface IScriptError
    {
        string Description { get; }
        int Line { get; }
        int Column { get; }
    }

    public interface IScriptControl
    {
        string Language { get; set; }
        bool AllowUI { get; set; }
        int Timeout { get; set; }
        IScriptError Error { get; }
        void Reset();
        object Eval(string expression);
        void AddCode(string code);
        void AddObject(string name, object obj, bool addMembers);
    }

    public class ScriptControlClass : IScriptControl
    {
        private const int REGDB_E_CLASSNOTREG = unchecked((int)0x80040154);

        public ScriptControlClass()
        {
            throw new COMException("The Windows Script Control (MSScriptControl.ScriptControl) is not registered on this machine; "
                                   + "set TRANSLATEDVBSCRIPT to True to evaluate VBScript with the translated engine.", REGDB_E_CLASSNOTREG);
        }

        public string Language { get; set; }
        public bool AllowUI { get; set; }
        public int Timeout { get; set; }
        public IScriptError Error => null;
        public void Reset() { }
        public object Eval(string expression) => throw new COMException(null, REGDB_E_CLASSNOTREG);
        public void AddCode(string code) => throw new COMException(null, REGDB_E_CLASSNOTREG);
        public void AddObject(string name, object obj, bool addMembers) => throw new COMException(null, REGDB_E_CLASSNOTREG);
    }
}
