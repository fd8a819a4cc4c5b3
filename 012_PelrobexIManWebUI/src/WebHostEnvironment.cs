/*
 * Reports the hosting environment from the ASPNETCORE_ENVIRONMENT variable: it is development only
 * on an exact match, and production in every other case.
 */
using System;
using Pelrobex.Utils;
using Pelrobex.Utils.Services;

namespace Pelrobex.IManWebUI
{
  internal class WebHostEnvironment : IWebHostEnvironment
  {
    private const string ASP_ENV_VAR = "ASPNETCORE_ENVIRONMENT";
    private const string DEV_ENV_VALUE = "Development";
    private const string PROD_ENV_VALUE = "Production";

    public bool IsDevelopment()
    {
      // The string comparison is case-sensitive, and an unset variable gives null, which yields
      // false.
      bool isDevelopment = Environment.GetEnvironmentVariable(ASP_ENV_VAR) == DEV_ENV_VALUE;

      return isDevelopment;
    }

    public bool IsProduction()
    {
      return !IsDevelopment();
    }
  }
}
