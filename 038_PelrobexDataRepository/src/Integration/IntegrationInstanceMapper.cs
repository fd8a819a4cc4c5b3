/*
 * Converts integration instances between entity and DTO form in both directions, plus a reduced
 * essence DTO for listings. Building from a DTO either creates a fresh entity or overwrites a
 * loaded one in place. Security entries are synced by Id: entries with Id 0 count as new and are
 * added, and on update any stored entry whose Id the DTO no longer lists is removed. A null
 * security set in the DTO leaves the entity's entries untouched.
 */
using Pelrobex.Data.Model.Integration;
using Pelrobex.Data.Repository.OM;
using Pelrobex.Utils;
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;

namespace Pelrobex.Data.Repository.Integration
{
  public static class IntegrationInstanceMapper
  {
    public static IntegrationInstanceDto Build(IntegrationInstance integrationInstance)
    {
      integrationInstance.CheckArgumentNotNull("integrationInstance");

      return new IntegrationInstanceDto
      {
        IntegrationId = integrationInstance.IntegrationId,
        Description = integrationInstance.Description,
        NextInstance = integrationInstance.NextInstance,
        ConfigurationFile = integrationInstance.ConfigurationFile,
        IsPaused = integrationInstance.IsPaused,
        LastRunDate = integrationInstance.LastRunDate,
        MaxInstances = integrationInstance.MaxInstances,
        IntegrationSecurity = MapIntegrationAuth(integrationInstance.IntegrationSecurity),
      };
    }

    /// <summary>
    /// Only three fields are copied; the counter, configuration and security entries are left out
    /// of the essence.
    /// </summary>
    public static IntegrationEssenceDto BuildEssence(IntegrationInstance integrationInstance)
    {
      integrationInstance.CheckArgumentNotNull("integrationInstance");

      return new IntegrationEssenceDto
      {
        IntegrationId = integrationInstance.IntegrationId,
        Description = integrationInstance.Description,
        IsPaused = integrationInstance.IsPaused,
      };
    }

    public static IntegrationInstance Build(IntegrationInstanceDto integrationInstanceDto)
    {
      integrationInstanceDto.CheckArgumentNotNull("integrationInstanceDto");

      var integrationInstance = new IntegrationInstance
      {
        IntegrationId = integrationInstanceDto.IntegrationId,
        Description = integrationInstanceDto.Description,
        NextInstance = integrationInstanceDto.NextInstance,
        ConfigurationFile = integrationInstanceDto.ConfigurationFile,
        IsPaused = integrationInstanceDto.IsPaused,
        // A job that never ran (DateTime.MinValue in the DTO) keeps the entity's SqlDateTime.MinValue.
        LastRunDate = integrationInstanceDto.LastRunDate < (DateTime)SqlDateTime.MinValue ? (DateTime)SqlDateTime.MinValue : integrationInstanceDto.LastRunDate,
        MaxInstances = integrationInstanceDto.MaxInstances,
      };

      AddIntegrationAuth(integrationInstance.IntegrationSecurity, integrationInstanceDto.IntegrationSecurity);

      return integrationInstance;
    }

    public static IntegrationInstance Build(IntegrationInstanceDto integrationInstanceDto, IntegrationInstance integrationInstanceDb)
    {
      integrationInstanceDto.CheckArgumentNotNull("integrationInstanceDto");
      integrationInstanceDb.CheckArgumentNotNull("integrationInstanceDb");

      // No copy is made; the loaded entity itself is changed and returned.
      var integrationInstance = integrationInstanceDb;

      integrationInstance.IntegrationId = integrationInstanceDto.IntegrationId;
      integrationInstance.Description = integrationInstanceDto.Description;
      integrationInstance.NextInstance = integrationInstanceDto.NextInstance;
      integrationInstance.ConfigurationFile = integrationInstanceDto.ConfigurationFile;
      integrationInstance.IsPaused = integrationInstanceDto.IsPaused;
      integrationInstance.LastRunDate = integrationInstanceDto.LastRunDate;
      integrationInstance.MaxInstances = integrationInstanceDto.MaxInstances;

      UpdateIntegrationAuth(integrationInstance.IntegrationSecurity, integrationInstanceDto.IntegrationSecurity);

      return integrationInstance;
    }

    private static HashSet<IntegrationSecurityDto> MapIntegrationAuth(ParentReferencingSet<IntegrationSecurity> integrationSecuritySet)
    {
      // An empty set maps to null rather than to an empty set, so DTO consumers must handle null.
      if ((integrationSecuritySet == null) || (integrationSecuritySet.Count == 0))
        return null;

      var integrationSecuritySetDto = new HashSet<IntegrationSecurityDto>();

      foreach (var integrationSecurity in integrationSecuritySet)
        integrationSecuritySetDto.Add(IntegrationSecurityMapper.Build(integrationSecurity));

      return integrationSecuritySetDto;
    }

    private static void AddIntegrationAuth(ParentReferencingSet<IntegrationSecurity> integrationSecuritySetDb, HashSet<IntegrationSecurityDto> integrationSecuritySetDto)
    {
      if (integrationSecuritySetDto == null)
        return;

      foreach (var integrationSecurityDto in integrationSecuritySetDto)
      {
        // Only entries with Id 0 are added; on this create path any entry that already carries an
        // Id is skipped.
        if (integrationSecurityDto.Id == 0)
          integrationSecuritySetDb.Add(IntegrationSecurityMapper.Build(integrationSecurityDto));
      }
    }

    private static void UpdateIntegrationAuth(ParentReferencingSet<IntegrationSecurity> integrationSecuritySetDb, HashSet<IntegrationSecurityDto> integrationSecuritySetDto)
    {
      if (integrationSecuritySetDto == null)
        return;

      foreach (var integrationSecurityDto in integrationSecuritySetDto)
      {
        // This is the same rule as on create: only entries with Id 0 are added.
        if (integrationSecurityDto.Id == 0)
          integrationSecuritySetDb.Add(IntegrationSecurityMapper.Build(integrationSecurityDto));
      }

      // Stored entries whose Id is absent from the DTO are dropped, and new entries are kept only
      // while their Id still matches a DTO entry with Id 0. For example, stored {3, 7} and DTO {3,
      // 0} add one new entry, keep 3 and remove 7. The list is materialised first so that the set
      // is not changed while it is being enumerated.
      var removedIntegrationSecurityGroups = integrationSecuritySetDb.Where(i => !integrationSecuritySetDto.Any(j => j.Id == i.Id)).ToList();
      foreach (var removedIntegrationSecurityGroup in removedIntegrationSecurityGroups)
        integrationSecuritySetDb.Remove(removedIntegrationSecurityGroup);
    }
  }
}
