/*
 * Flag levels for traces; Both combines TestMode and Trace into the value 3.
 */
using System;

namespace Pelrobex.Log
{
    [Flags]
    public enum TraceLevel
    {
        TestMode = 1,
        Trace = 2,
        Both = TestMode | Trace
    }
}
