/*
 * Builds a full output file path. It optionally evaluates the file name as a VBScript inline
 * statement, against a transaction when one is given. When the file already exists and overwriting
 * is off, it switches to a unique name, then validates the name and combines it with the
 * directory. The script evaluator is created on first use, reused for later names, and disposed
 * with this object.
 */
using System;
using Pelrobex.Resources;
using Pelrobex.Scripting.Eval.VbScript;
using Pelrobex.Utils;
using Pelrobex.Utils.FileSystem.Model;
using Pelrobex.Utils.FileSystem.Windows;

namespace Pelrobex.Data.Transform
{
    /// <summary>
    /// Responsible for evaluating a file name and stream values for a given transaction and model. 
    /// </summary>
    public class TransactionalFile : IDisposable
    {
        #region Fields
        private readonly IVbScriptEvaluatorFactory _vbScriptFactory;
        private VBScriptEvaluator _vbWrapper;
        private readonly IFileSystem _fileSystem;
        #endregion Fields

        #region Constructor / Destructor
        public TransactionalFile(IVbScriptEvaluatorFactory vbScriptFactory, IFileSystem fileSystem)
        {
            _vbScriptFactory = vbScriptFactory;
            _fileSystem = fileSystem;
        }

        public TransactionalFile(IVbScriptEvaluatorFactory vbScriptFactory)
        {
            _vbScriptFactory = vbScriptFactory;
            // Without an injected file system, the real Windows file system wrapper is used.
            _fileSystem = new FileSystem();
        }
        #endregion Constructor / Destructor

        #region Methods
        public string GenerateFileName(string fileName, bool evaluateFile, string outputDirectory, bool overWrite) => GenerateFileName(fileName, evaluateFile, outputDirectory, overWrite, null);

        public string GenerateFileName(string fileName, bool evaluateFile, string outputDirectory, bool overWrite, Transaction evalTransaction)
        {
            string evaluatedFileName = evaluateFile ? GenerateVBScriptFile(fileName, evalTransaction) : fileName; 
            // Existence is checked on the combined path, while the unique name is generated
            // relative to the output directory.
            if (_fileSystem.File.Exists(_fileSystem.Path.Combine(outputDirectory, evaluatedFileName)) && !overWrite)
                evaluatedFileName = FileUtil.GenerateUniqueFileName(_fileSystem, outputDirectory, evaluatedFileName);
            FileUtil.FileNameIsValid(_fileSystem, evaluatedFileName, true);
            return _fileSystem.Path.Combine(outputDirectory, evaluatedFileName);
        }

        private string GenerateVBScriptFile(string fileName, Transaction evalTransaction)
        {
            // Created lazily with default options, so callers that never evaluate a name never
            // create an evaluator.
            _vbWrapper ??= _vbScriptFactory.Get(VBScriptOptions.DefaultOptions);

            if (evalTransaction == null)
            {
                // Without a transaction there are no values to fill replacement tokens, so a name
                // containing one is rejected instead of evaluated.
                if (fileName.IndexOf(GlobalResources.GLOB_REPLACEMENT_IDENTIFIER) >= 0) 
                    throw new FileNameGenerationException(TransformRsrc.TRN_FILE_TOKENS_NOT_ALLOWED);
                return _vbWrapper.EvaluateInlineStatement(fileName).ToString();
            }
            return _vbWrapper.EvaluateInlineStatement(evalTransaction, fileName).ToString();
        }
        #endregion Methods

        #region Dispose Pattern
        #region Fields
        private bool _disposedValue;
        #endregion Fields

        #region Methods
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                    _vbWrapper?.Dispose();
                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            // Suppresses finalization because Dispose(true) has already released the evaluator.
            GC.SuppressFinalize(this);
        }
        #endregion Methods
        #endregion Dispose Pattern
    }
}
