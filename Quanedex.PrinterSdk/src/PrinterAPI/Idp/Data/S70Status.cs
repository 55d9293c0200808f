/*
 * Holds one module's status reading: its id, module type, error flag, raw status value and a list
 * of status names, which starts empty.
 */
using System;
using System.Collections.Generic;

namespace Quanedex.PrinterSdk.PrinterAPI.Idp.Data
{
    // ReSharper disable once InconsistentNaming
    internal sealed class S70Status
    {
        public Byte ModuleId { get; set; }
        public S70ModuleType ModuleType { get; set; }
        public Boolean IsError { get; set; }
        public Int64 Status { get; set; }
        public List<String> StatusNames { get; set; } = new List<String>();
    }
}
