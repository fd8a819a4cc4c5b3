/*
 * Reports whether a path string parses, without evaluating it, through three POST endpoints: one
 * for JSON paths, one for plain XPath, and one for XPath with namespace declarations from the
 * request. Both XPath endpoints first turn relative paths into a statement rooted at a fixed
 * leading step. Every endpoint catches the parser's own exception and any other exception,
 * returning a ValidationResult with IsSuccess false and a formatted message instead of an error
 * response.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.InternalServices.Integration.Design.Resources;
using Pelrobex.JobDefinition.Model.PathValidator;
using Pelrobex.Resources;
using Pelrobex.Utils;
using Pelrobex.Utils.Data;
using Pelrobex.Utils.Model;
using Pelrobex.Utils.Xml;

namespace Pelrobex.InternalServices.Integration.Utility;

/// <summary>
/// Validates output XPath/JSON path statements.
/// </summary>
[Route("integration-api/pathvalidator")]
public class PathValidatorController : ControllerBase
{
  /// <summary>
  /// Leading step that GetXPathStatement puts in front of relative paths so they parse as a
  /// complete statement.
  /// </summary>
  private const string RELATIVE_XPATH_STEM = "HOLDER";

  [HttpPost("validatejson")]
  public async Task<ValidationResult> ValidateJSONPath([FromBody] ValidatePathRequest request)
  {
    try
    {
      var parser = new JSONParser();
      parser.Parse(request.Path);
      return await CreateResult(true, string.Empty);
    }
    catch (JSONPathParseException psEx)
    {
      // The parser's syntax errors get the path-validation message; any other failure falls to the
      // unexpected-error message below.
      return await CreateResult(false, string.Format(Exceptions.PATH_VALIDATION_ERR, psEx.Message));
    }
    catch (Exception ex)
    {
      return await CreateResult(false, string.Format(Exceptions.PATH_VALIDATION_UNEXPECTED_ERR, ex.Message));
    }
  }

  [HttpPost("validatexml")]
  public async Task<ValidationResult> ValidateXmlPath([FromBody] ValidatePathRequest request)
  {
    try
    {
      var parser = new XPathParser();
      parser.Parse(GetXPathStatement(request));
      return await CreateResult(true, string.Empty);
    }
    catch (XPathParseException psEx)
    {
      return await CreateResult(false, string.Format(Exceptions.PATH_VALIDATION_ERR, psEx.Message));
    }
    catch (Exception ex)
    {
      return await CreateResult(false, string.Format(Exceptions.PATH_VALIDATION_UNEXPECTED_ERR, ex.Message));
    }
  }

  [HttpPost("validatexmlnamespaced")]
  public async Task<ValidationResult> ValidateNamespacedXmlPath([FromBody] ValidatePathRequest request)
  {
    try
    {
      // A null namespace list is treated as empty, so parsing still runs with no declarations
      // registered.
      var nsMan = new XmlNSManager(new XmlHelper(), false);
      foreach (var namespaceDeclaration in request.Namespaces ?? Array.Empty<string>())
        nsMan.AddNamespace(namespaceDeclaration);

      var parser = new XPathParser();
      // Declarations are registered before this call so that prefixed names in the path can be
      // resolved against them.
      parser.Parse(GetXPathStatement(request), nsMan);
      return await CreateResult(true, string.Empty);
    }
    catch (XPathParseException psEx)
    {
      return await CreateResult(false, string.Format(Exceptions.PATH_VALIDATION_ERR, psEx.Message));
    }
    catch (Exception ex)
    {
      return await CreateResult(false, string.Format(Exceptions.PATH_VALIDATION_UNEXPECTED_ERR, ex.Message));
    }
  }

  private static string GetXPathStatement(ValidatePathRequest request)
  {
    // A null IsRelative counts as false, so the path passes through unchanged.
    if (!request.IsRelative.GetValueOrDefault())
      return request.Path;

    // For example, Path "a/b" becomes HOLDER, then XML_XPATH_SEPARATOR, then "a/b"; a null or
    // empty Path gives "HOLDER" alone.
    return RELATIVE_XPATH_STEM + (string.IsNullOrEmpty(request.Path) ? string.Empty : GlobalResources.XML_XPATH_SEPARATOR + request.Path);
  }

  /// <summary>
  /// Returns an already-completed task, so the awaits in the endpoints never yield.
  /// </summary>
  private Task<ValidationResult> CreateResult(bool result, string exceptionString)
  {
    return Task.FromResult(new ValidationResult
    {
      IsSuccess = result,
      Exception = exceptionString
    });
  }
}
