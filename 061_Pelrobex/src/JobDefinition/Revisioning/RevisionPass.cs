/*
 * Two passes; RevisionPropagator runs every revision command once per pass, FirstPass first.
 */
namespace Pelrobex.JobDefinition.Revisioning;

enum RevisionPass
{
    FirstPass,
    SecondPass
}
