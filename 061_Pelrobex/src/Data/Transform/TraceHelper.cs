/*
 * Tracing options: a flags enum in which Both (3) combines test mode and trace, plus the output
 * formats.
 */
using Pelrobex.JobDefinition;
using System;

namespace Pelrobex.Data.Transform
{
  [Flags]
  public enum TraceLevel
  {
    TestMode = 1,
    Trace = 2,
    Both = TestMode | Trace
  }

  public enum TraceType
  {
    PlainText,
    Json,
    Xml,
    Csv,
    Grided,
    AuditSummary,
    AuditDetail
  }
}
