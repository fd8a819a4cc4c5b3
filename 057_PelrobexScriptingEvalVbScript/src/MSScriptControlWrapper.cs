/*
 * Runs VBScript through the COM script control. The constructor sets the language, turns UI off
 * and sets a 60-second timeout, stored in milliseconds. Code and objects are added to the control
 * and statements are evaluated against it, and errors the control reports become
 * VBScriptEvalException with line and column. Added object names are tracked so repeat
 * registrations are skipped, and Reset clears that record together with the control. Direct
 * function calls are unsupported, stub loading does nothing, and Dispose releases the COM object.
 */
using System;
using System.Collections.Generic;
using Pelrobex.Scripting.Eval.VbScript.MScriptControl.Interop;

using Pelrobex.Utils;
using Pelrobex.Data.Transform;
using Pelrobex.Scripting.Common.Model;
using Pelrobex.Scripting.Common.Loader;

namespace Pelrobex.Scripting.Eval.VbScript
{
    /// <summary>
    /// Wrapper around the old MSScriptControl interface
    /// </summary>
    public class MSScriptControlWrapper : IScriptEngine, IDisposable
    {
        private const string SCRIPT_LANG = "VBScript";
        /// <summary>
        /// Seconds; the control's Timeout takes milliseconds, hence the multiplication by 1000.
        /// </summary>
        private const int SCRIPT_TIMEOUT = 60;
        private Pelrobex.Scripting.Eval.VbScript.MScriptControl.Interop.IScriptControl _scriptControl;
        private Pelrobex.Scripting.Common.Model.IFunctionCollectionLoader _functionLoader;
        // Tracks objects added to the script control so the same name is not added twice.
        private readonly HashSet<string> _registeredObjects =
            new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public MSScriptControlWrapper()
        {
            Pelrobex.Scripting.Eval.VbScript.MScriptControl.Interop.IScriptControl scriptControl =
                new Pelrobex.Scripting.Eval.VbScript.MScriptControl.Interop.ScriptControlClass();
            scriptControl.Language = SCRIPT_LANG;
            scriptControl.AllowUI = false;
            _scriptControl = scriptControl;

            _scriptControl.Timeout = SCRIPT_TIMEOUT * 1000;
        }

        /// <summary>
        /// Resets the script so that it is ready to be run
        /// </summary>
        public void Reset()
        {
            // The timeout is captured before Reset and restored after it, together with the
            // language and UI flag, so a timeout set through SetTimeout outlives the reset.
            var currentTimeOut = _scriptControl.Timeout;
            _scriptControl.Reset();

            _scriptControl.Language = SCRIPT_LANG;
            _scriptControl.AllowUI = false;
            _scriptControl.Timeout = currentTimeOut;

            // Forget the objects registered before the reset.
            _registeredObjects.Clear();
        }

        /// <summary>sets the timeout in seconds.</summary>
        public void SetTimeout(int seconds)
        {
            // The value is written only when it differs: SetTimeout(30) writes 30000 unless the
            // control already holds 30000.
            if (_scriptControl.Timeout != seconds * 1000)
            {
                _scriptControl.Timeout = seconds * 1000;
            }
        }

        public object EvaluateInlineStatement(string statement, Transaction transaction = null)
        {
            try
            {
                _functionLoader?.SetTransaction(transaction);
                return _scriptControl.Eval(statement);
            }
            catch (Exception e)
            {
                // Every failure passes through CreateException, so a script error reported by the
                // control surfaces with its description and position.
                throw CreateException(e);
            }
            finally
            {
                _functionLoader?.SetTransaction(null);
            }
        }

		public void AddCode(string statement)
		{
			try
			{
				_scriptControl.AddCode(statement);
			}
			catch (Exception e)
			{
				throw CreateException(e);
			}
		}

        public void AddObject(object obj, string objectName = "", bool addMembers = true)
        {
            obj.CheckArgumentNotNull(nameof(obj));
            // Without a name the object's runtime type name is used, so a second unnamed object of
            // the same type maps to the same name and is skipped.
            objectName = string.IsNullOrEmpty(objectName) ? obj.GetType().Name : objectName;

            // Skip repeat registrations.
            if (!_registeredObjects.Add(objectName))
            {
                // HashSet.Add returns false for a name already present, ignoring case, so the
                // existing registration stays and the new object never reaches the control.
                return;
            }

            try
            {
                _scriptControl.AddObject(objectName, obj, addMembers);
            }
            catch (Exception e)
            {
                // Roll the registration back if the COM call failed so a retry can run again.
                _registeredObjects.Remove(objectName);
                throw CreateException(e);
            }
        }

        public object EvaluateFunction(string functionName, object[] args)
        {
            throw new InvalidOperationException("EvaluateFunction is not supported by the legacy MSScriptControl engine.");
        }

        public void LoadStubAssembly(string stubDllPath)
        {
            // No-op for legacy MSScriptControl engine - stubs are only used by the translated engine.
        }

        public void LoadCommonScriptsStub(string stubDllPath)
        {
            // No-op for legacy MSScriptControl engine - stubs are only used by the translated engine.
        }

        public object InvokeFunction(string functionName, object[] args)
        {
            throw new InvalidOperationException("InvokeFunction is not supported by the legacy MSScriptControl engine.");
        }

		private Exception CreateException(Exception ex)
		{
			// When the control holds no error, the original exception is returned unchanged.
			if (_scriptControl.Error == null)
			{
				return ex;
			}

			IScriptError error = _scriptControl.Error;
			// The original exception becomes the inner exception.
			return new VBScriptEvalException(error.Description, ex)
			{
				Column = error.Column,
				Line = error.Line
			};
		}

		#region IDisposable
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(bool disposing)
		{
			// A second Dispose finds the field null and returns.
			if (_scriptControl == null)
			{
				return;
			}
			this.ReleaseCOMObject(_scriptControl);
			_scriptControl = null;
		}

		private void ReleaseCOMObject(object obj)
		{
			// FinalReleaseComObject drops every runtime-callable-wrapper reference to the control
			// at once.
			System.Runtime.InteropServices.Marshal.FinalReleaseComObject(obj);
		}

		#endregion
	}
}
