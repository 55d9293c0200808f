/*
 * Maps Windows printers to the SDK class that drives them. Create looks up the printer's driver
 * name through the spooler. It then lets GetPrinterSdk choose an SDK, either from an explicit name
 * or from the driver name's prefix, and builds the matching CardPrinter subclass.
 * IsPrinterSupported and IsPrinterModelSupported answer whether a printer is supported without
 * building anything, by matching driver names against the SupportedPrinterClasses prefixes. Those
 * prefixes differ from the ones GetPrinterSdk tests, so a driver accepted by one may be rejected
 * by the other.
 */
using Quanedex.PrinterSdk.Enums;
using Quanedex.PrinterSdk.PrinterAPI.Seaory;
using Quanedex.PrinterSdk.Printer;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Quanedex.PrinterSdk
{
    public static class PrinterManager
    {
        public static IEnumerable<string> SupportedPrinterClasses
        {
            get
            {
                // A new list is built on every read. Entries are prefixes, not full driver names,
                // and the comments beside them name the driver, loader and interface for each
                // group.
                return new List<string>
                {
                    // Driver 5.2.0.0
                    // Loader 1.8.5.1
                    // interface "winapi.net"
                    "CX 7000",  // 7000/7100, KC Extension: 7400
                    "CX 7600",  // 7600/7700/7800
                    "CX 7650",

                    // Driver 5.4.0.0
                    // Loader 1.8.5.4
                    // interface "pinwin2022e.mdc"
                    "Kanematsu",

                    // Driver 5.4.0.4
                    // Loader 1.9.5.0
                    // interface "swpcc232.dll"
                    "Swiftpro",

                    // Driver 5.5.0.1
                    // Loader 1.9.5.0
                    // interface "swpcc232.dll"
                    "K30", "K60", "K65",

                    // Driver 5.6.0.1
                    // Loader 1.10.0.0
                    // interface "swpcc232.dll"
                    "CX-D80", "CX-D80H",

                    // Driver 5.7.0.2
                    // Loader 1.11.0.1
                    // interface "swpcc1250.dll"
                    "XID8100", "XID8300", "XID8600", "Pridento",

                    // Driver 5.9.0.0
                    // Loader 1.12.0.0
                    // interface "swpcc1250.dll"
                    "Magicard", "PriceCardPro",

                    // Driver 2.2.1.0
                    // Loader 1.0.0.1
                    // private
                    "Seaory",

                    // Driver 2.12.1.4 (32bit)
                    // R4.14.3.0 (3.5" RW 150TF (1 Side))
                    // Loader 1.0.0.1
                    // private
                    "Evolis",
                };
            }
        }

        /// <summary>
        /// These are the names Create accepts as sdkName; GetPrinterSdk lower-cases them before
        /// matching.
        /// </summary>
        public static IEnumerable<string> GetSupportedSdks => ["Magicard", "JVC", "IDP", "Evolis", "Seaory"];

        /// <summary>
        /// Compares the exact runtime type, so a subclass of Cx7000 does not count.
        /// </summary>
        public static bool IsCx7X00Printer(CardPrinter printer) =>
            printer.GetType() == typeof(PrinterAPI.Jvc.Cx7000);

        public static bool IsPrinterSupported(string printerName)
        {
            try {
                // Any failure, such as an unknown printer name raising Win32Exception, is reported
                // as unsupported rather than thrown.
                var pi = Win32Printer.GetPrinter(printerName);
                return pi.DriverName != null && IsPrinterModelSupported(pi.DriverName);
            }
            catch {
                // The printer does not exist or is not connected
                return false;
            }
        }

        public static bool IsPrinterModelSupported(string printerModelName)
        {
            // This is a case-sensitive prefix test: a driver named "CX 7600 Series" matches the
            // "CX 7600" entry, while "cx 7600" matches nothing.
            return SupportedPrinterClasses.Any(printerModelName.StartsWith);
        }

        /// <param name="additionalId">Additional identification (serial number or IP address to be used to connect. Works for IDP and Jvc SDK!</param>
        public static CardPrinter Create(string printerName, string? sdkName = null, string? additionalId = null)
        {
            var pi = Win32Printer.GetPrinter(printerName);
            // Null here means the spooler query for driver details failed, since GetPrinter then
            // returns a default record; an unknown name throws earlier instead.
            if (pi.DriverName == null)
                throw new InvalidOperationException("The printer '" + printerName + "' could not be found.");

            var driverName = pi.DriverName;

            var sdk = GetPrinterSdk(driverName, sdkName);

            // Only two of the constructors take the additional identifier, so a missing one
            // becomes an empty string rather than null.
            additionalId ??= "";
            // An SDK value that has no class built here, and any other enum value, throws
            // NotSupportedException.
            return sdk switch
            {
                Enums.PrinterSdk.Jvc => (new PrinterAPI.Jvc.Cx7000(printerName, driverName, additionalId)),
                Enums.PrinterSdk.Seaory => (new Seaory(printerName, driverName)),
                Enums.PrinterSdk.Magicard => (new PrinterAPI.Magicard.Magicard(printerName, driverName)),
                Enums.PrinterSdk.Evolis => (new PrinterAPI.Evolis.Evolis(printerName, driverName)),
                Enums.PrinterSdk.Idp => (new PrinterAPI.Idp.IdpS70(printerName, driverName, additionalId)),
                Enums.PrinterSdk.Zebra => throw new NotSupportedException("The Zebra SDK is not supported."),
                _ => throw new NotSupportedException("Driver '" + driverName + "' is not supported!")
            };
        }

        private static Enums.PrinterSdk GetPrinterSdk(string driverName, string? sdkName)
        {
            // An explicit SDK name wins over the driver name, and an unknown one throws even if
            // the driver would have matched.
            if (!string.IsNullOrEmpty(sdkName))
            {
                return sdkName.ToLower() switch
                {
                    "magicard" => Enums.PrinterSdk.Magicard,
                    "jvc" => Enums.PrinterSdk.Jvc,
                    "idp" => Enums.PrinterSdk.Idp,
                    "evolis" => Enums.PrinterSdk.Evolis,
                    "seaory" => Enums.PrinterSdk.Seaory,
                    _ => throw new NotSupportedException($"The SDK '{sdkName}' is not supported.")
                };
            }

            if (driverName != null)
            {
                // The first matching prefix wins; "XID 8" and "XID8" cover driver names written
                // with and without the space.
                if (driverName.StartsWith("CX-D80")) return Enums.PrinterSdk.Jvc;
                if (driverName.StartsWith("CX 7")) return Enums.PrinterSdk.Jvc;
                if (driverName.StartsWith("XID 8") || driverName.StartsWith("XID8")) return Enums.PrinterSdk.Jvc;
                if (driverName.StartsWith("K30")) return Enums.PrinterSdk.Jvc;
                if (driverName.StartsWith("K60")) return Enums.PrinterSdk.Jvc;
                if (driverName.StartsWith("K65")) return Enums.PrinterSdk.Jvc;
                if (driverName.StartsWith("SR-CP")) return Enums.PrinterSdk.Jvc;
                if (driverName.StartsWith("Magicard")) return Enums.PrinterSdk.Magicard;
                if (driverName.StartsWith("PriceCardPro")) return Enums.PrinterSdk.Magicard;
                if (driverName.StartsWith("Evolis")) return Enums.PrinterSdk.Evolis;
                if (driverName.StartsWith("Seaory")) return Enums.PrinterSdk.Seaory;
                if (driverName.StartsWith("Zebra")) return Enums.PrinterSdk.Zebra;
                if (driverName.StartsWith("IDP SMART-70 Card Printer")) return Enums.PrinterSdk.Idp;
            }

            // Reached when no prefix matches, and Create passes this exception on to its caller.
            throw new NotSupportedException("Driver '" + driverName + "' is not supported!");
        }
    }
}
