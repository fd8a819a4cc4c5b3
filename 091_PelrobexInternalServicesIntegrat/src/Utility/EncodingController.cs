/*
 * Serves a GET endpoint that lists every encoding from EncodingTools.GetAllEncodings as a DTO.
 * Each DTO carries the web name, a display name of the form "EncodingName (WebName)", and a flag
 * for whether that web name is among the encodings EncodingTools reports as having a byte-order
 * mark.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.AspNetCore.Mvc;
using Pelrobex.InternalServices.Integration.Design.Resources;
using Pelrobex.Globalisation;
using Pelrobex.JobDefinition.Model.Encodings;

namespace Pelrobex.InternalServices.Integration.Utility;

/// <summary>
/// Maintains the encoding list.
/// </summary>
[Route("integration-api/encodings")]
public class EncodingController : ControllerBase
{
  /// <summary>
  /// Returns all encodings.
  /// </summary>
  [HttpGet]
  public List<EncodingDto> Get()
  {
    // The set is built once so each per-encoding check is a single lookup, matched on the exact,
    // case-sensitive web name.
    var encodingsWithBOM = new HashSet<string>(EncodingTools.EncodingsWithBOM().Select(encoding => encoding.WebName));

    var list = new List<EncodingDto>();
    foreach (var encoding in EncodingTools.GetAllEncodings())
    {
      list.Add(new EncodingDto
      {
        WebName = encoding.WebName,
        DisplayName = encoding.EncodingName + " (" + encoding.WebName + ")",
        HasBom = encodingsWithBOM.Contains(encoding.WebName)
      });
    }
    return list;
  }
}
