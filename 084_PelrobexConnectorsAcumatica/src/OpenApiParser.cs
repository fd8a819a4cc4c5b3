/*
 * Parses OpenAPI text into an OpenApiDocument with OpenApiStringReader. The reader's diagnostics
 * are received but not inspected here.
 */
using Microsoft.OpenApi.Models;
using Microsoft.OpenApi.Readers;

namespace Pelrobex.Connectors.Acumatica
{
    internal class OpenApiParser
    {
        public static OpenApiDocument Parse(string openApiDoc)
        {
            OpenApiDiagnostic diagnostic = new OpenApiDiagnostic();
            OpenApiDocument schema = new OpenApiStringReader().Read(openApiDoc, out diagnostic);
            
            return schema;
        }
    }
}
