/*
 * Moves function definitions from functionh.xml in the configured directory into the repository.
 * Execute reads each child of the FUNCTIONS root and takes its text as code.
 * TryGetFunctionNameFromCode extracts the name that follows the function or sub keyword, and
 * Execute saves a Functions entity with that name and body. All saves happen inside one
 * read-committed transaction. Entries whose name cannot be parsed are counted and reported through
 * the status callback instead of stopping the run.
 */
using System;
using System.Data;
using System.IO;
using System.Xml;
using Pelrobex.Utils.Model;
using Pelrobex.Data.Repository;
using Pelrobex.Data.Repository.Function;

namespace Pelrobex.Utils.DBEvolution
{
    internal class UpdateFunctions : IDbUpdate
    {
        private readonly HibernateRepository _hibernateRepository;
        private readonly IConfigurationProvider _configuration;

        public UpdateFunctions(HibernateRepository hibernateRepository, IConfigurationProvider configuration)
        {
            _hibernateRepository = hibernateRepository;
            _configuration = configuration;
        }

        public void Execute(EventHandler<MessagingEventArgs> statusDelegate)
        {
            try
            {
                var path = Path.Combine(_configuration.ConfigDirectory, "functionh.xml");
                if (!File.Exists(path))
                {
                    return;
                }
                // The transaction is committed even when some entries failed, so the parsed
                // entries are always saved.
                using (var transaction = _hibernateRepository.CreateTransaction(IsolationLevel.ReadCommitted))
                {
                    var failures = 0;
                    using (var fs = File.Open(path, FileMode.Open, FileAccess.Read, FileShare.Read))
                    {
                        var xDoc = new XmlDocument();
                        // A null XmlResolver keeps Load from fetching any external DTD or entity
                        // that the file references.
                        xDoc.XmlResolver = null;
                        xDoc.Load(fs);
                        foreach (XmlNode node in xDoc.SelectNodes("FUNCTIONS/*"))
                        {
                            var code = node.InnerText;
                            if (TryGetFunctionNameFromCode(code, statusDelegate, out var name))
                            {
                                var function = new Functions
                                {
                                    Name = name,
                                    Body = code
                                };
                                _hibernateRepository.UpdateSync(function);
                            }
                            else
                            {
                                failures++;
                            }
                        }
                    }
                    transaction.Commit();
                    // The file is deleted only when every entry parsed. A file with any unparsed
                    // entry stays in place, and a later run saves all of its entries again.
                    if (failures == 0)
                    {
                        File.Delete(path);
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception from reading, parsing, saving, committing or deleting is rethrown
                // wrapped, with the file name and the inner message.
                throw new Exception($"An error occurred during the functionh.xml migration.{Environment.NewLine}Error - {e.Message}", e);
            }
        }
        
        /// <summary>
        /// Takes the text between the first space and the first '(', CR or LF as the name. Example:
        /// "Function Total(a)" has its space at index 8 and '(' at index 14, so Substring(8, 6)
        /// gives " Total", which trims to "Total".
        /// </summary>
        private bool TryGetFunctionNameFromCode(string code, EventHandler<MessagingEventArgs> statusDelegate, out string functionName)
        {
            functionName = string.Empty;
            try
            {
                code = code.Trim();
                const StringComparison ord = StringComparison.OrdinalIgnoreCase;
                if (!code.StartsWith("function", ord) && !code.StartsWith("sub", ord))
                {
                    statusDelegate?.Invoke(this, new MessagingEventArgs($"Code does not start with function or sub keyword: {code}"));
                    return false;
                }

                // Code with no space, such as a bare "sub", returns false without a status
                // message.
                var index = code.IndexOf(' ');
                if (index > 0)
                {
                    var end = code.IndexOfAny(new[] { '(', '\r', '\n' });
                    // Covers a missing terminator (IndexOfAny gives -1, as for "Sub Run") and a
                    // '(' or line break that comes before the first space.
                    if (end < index)
                    {
                        statusDelegate?.Invoke(this, new MessagingEventArgs($"Failed to extract function name from code: {code}"));
                        return false;
                    }

                    functionName = code.Substring(index, end - index).Trim();
                    return true;
                }
                return false;
            }
            catch
            {
                statusDelegate?.Invoke(this, new MessagingEventArgs($"Failed to parse function name from code: {code}"));
                return false;
            }
        }
    }
}
