/*
 * Operation codes 1 to 9 (init, process, insert, update, cancel, clear, post, unlock, delete) for
 * the Sage 300 connector.
 */
namespace Pelrobex.Connectors45.Sage300 {
    using System.CodeDom.Compiler;

    public enum AccpacOperation {
        eInit = 1,
        eProcess = 2,
        eInsert = 3,
        eUpdate = 4,
        eCancel = 5,
        eRecordClear = 6,
        ePost = 7,
        eUnlock = 8,
        eDelete = 9
    }
}
