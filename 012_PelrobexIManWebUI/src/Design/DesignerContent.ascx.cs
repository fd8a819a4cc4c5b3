/*
 * Plain data holder with a success flag, transform hash and identifier strings, and a free-text
 * comment, all publicly settable.
 */
#region Using

using System;

#endregion

namespace Pelrobex.IManWebUI.Design
{
  public class NodeDetails
  {
    public bool IsOK { get; set; }

    public String TransformHash { get; set; }

    public String TransformId { get; set; }

    public String Comment { get; set; }
  }
}
