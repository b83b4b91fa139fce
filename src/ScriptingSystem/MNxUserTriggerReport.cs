/*
 * Base for managed trigger handlers: each instance builds an 8-byte native report object that
 * refers back to the managed instance and keeps a pointer to it in triggerReport. Subclasses
 * supply OnTrigger, and Dispose with disposing false deletes the native object.
 */
using Math = System.Math;
using Microsoft.VisualC;
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;

namespace ScriptingSystem
{
    // The native glue class NxUserTriggerReportEx : NxUserTriggerReport (vtable at +0), holding a
    // gcroot<MNxUserTriggerReport> at +4; built by Module1.NxUserTriggerReportExConstruct, its onTrigger is Module1.NxUserTriggerReportExOnTrigger.
    [StructLayout(LayoutKind.Explicit, Size = 8)]
    public struct NxUserTriggerReportEx
    {
        [FieldOffset(0)] internal NxUserTriggerReport report;
        [FieldOffset(4)] internal int m_report;
    }
    public abstract class MNxUserTriggerReport
    {
        internal unsafe NxUserTriggerReport* triggerReport;
        /// <summary>
        /// Receives the trigger shape, the other shape and a status flag value; each subclass
        /// decides what to do with them.
        /// </summary>
        public abstract void OnTrigger(MNxShape triggerShape, MNxShape otherShape, MNxShapeFlag status);
        public unsafe MNxUserTriggerReport()
        {
            NxUserTriggerReportEx* reportExPtr = (NxUserTriggerReportEx *) Module1.@new(8);
            bool flag1 = false;
            try
            {
                if (reportExPtr != null)
                {
                    // Passes this so the native object's handle refers to the managed instance;
                    // the pointer returned replaces the raw allocation.
                    reportExPtr = Module1.NxUserTriggerReportExConstruct(reportExPtr, this);
                    flag1 = true;
                }
                else
                {
                    reportExPtr = null;
                    flag1 = true;
                }
            }
            finally
            {
                if (!flag1)
                {
                    Module1.delete(reportExPtr);
                }
            }
            // The report base sits at offset 0 of the extended object, so the same address serves
            // as both types.
            triggerReport = (NxUserTriggerReport*) reportExPtr;
        }
        private unsafe void FreeTriggerReport()
        {
            Module1.delete(triggerReport);
        }
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                FreeTriggerReport();
            }
        }
    }
}
