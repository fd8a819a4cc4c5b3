/*
 * Connection states numbered from 1, so the default value 0 matches no named member.
 */
namespace Pelrobex.Data.Transform;

public enum eConnectionChangeEnum
{
    eConnected = 1,
    eDisconnected = 2,
    eFatality = 3
}
