/*
 * Opens a named embedded resource of an assembly as a stream, failing loudly when it is absent.
 */
using System;
using System.Reflection;
using System.IO;
using Pelrobex.Resources;


namespace Pelrobex.Utils.DBEvolution
{
   /// <summary>
   /// Classe utilitaire pour accéder aux ressources embarquées des assemblies.
   /// </summary>
   internal static class EmbeddedResources
   {
      internal static Stream Open(string resourceName, Assembly assembly)
      {
         Stream stream = ResourceHelper.GetEmbeddedResource(resourceName, assembly);
         // Null means the resource is not embedded; the exception message carries its name.
         if (stream == null)
            throw new InvalidOperationException(string.Format(DBEvolutionRsrc.FILE_IS_NOT_EMBEDDED, resourceName));
         return stream;
      }
   }
}
