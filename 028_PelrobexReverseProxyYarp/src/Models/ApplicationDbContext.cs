/*
 * EF Core context that only forwards its options; declares no entity sets.
 */
using Microsoft.EntityFrameworkCore;

namespace Pelrobex.ReverseProxy.Yarp.Models;

public class ApplicationDbContext : DbContext
{
	public ApplicationDbContext(DbContextOptions options) : base(options) { }
}
