/*
 * Drives a card printer through a native SDK wrapper, keeping one open device handle and one
 * command reservation ("preemption") as shared state. Connect chooses a device id, opens a handle
 * and caches the connected modules. Each move or eject then wraps a single SDK command between
 * RequestPreemption and ReleasePreemption. GetPrinterStatus reads the module list cached by
 * Connect, so Connect has to succeed first. Disconnect releases any held preemption before closing
 * the handle.
 */
using Quanedex.PrinterSdk.Enums;
using Quanedex.PrinterSdk.Printer;
using Quanedex.PrinterSdk.PrinterAPI.Idp.Data;
using System;
using System.Linq;

namespace Quanedex.PrinterSdk.PrinterAPI.Idp
{
    internal class IdpS70 : CardPrinter
    {
        /// <summary>
        /// Zero means no device is open; CheckHandle relies on this to keep open and close calls in
        /// order.
        /// </summary>
        private nint _handle = IntPtr.Zero;
        /// <summary>
        /// Token written by the SDK in RequestPreemption; the value 0xffff counts as refused, and
        /// zero means none is held.
        /// </summary>
        private nint _preemption = IntPtr.Zero;

        /// <summary>
        /// When this is blank, Connect fills it with the first listed device, and later connects
        /// reuse that id.
        /// </summary>
        private string _deviceId;

        /// <summary>
        /// True only between a successful RequestPreemption and a successful ReleasePreemption;
        /// Disconnect checks it to decide whether to release.
        /// </summary>
        private bool _hasPreemption;

        /// <summary>
        /// Module id where the card was last placed by the module-to-module move; 0 after a failed
        /// move or a successful eject. It is the source for CardMovePosition and CardEject.
        /// </summary>
        private byte _cardPosition = 0;

        /// <summary>
        /// Filled during Connect and read by GetPrinterStatus.
        /// </summary>
        private S70DevConnList _modules;

        public IdpS70(string printerName, string driverName, string additionalId)
            : base(driverName, printerName, true, true)
        {
            _deviceId = additionalId;

            // The prefix match ignores case under the current culture, so any other driver fails
            // at construction.
            if (!driverName.StartsWith("IDP SMART-70 Card Printer", StringComparison.CurrentCultureIgnoreCase))
            {
                throw new InvalidOperationException($"The IDP-S70 SDK is incompatible with '{DriverName}' devices.");
            }
        }

        /// <summary>
        /// An empty device list returns Offline without opening anything. A failed open is returned
        /// as is; otherwise the result of loading the module list is returned.
        /// </summary>
        public override Response Connect()
        {
            if (string.IsNullOrWhiteSpace(_deviceId))
            {
                var devices = GetDeviceList();

                if (devices.Length < 1)
                {
                    return Response.Offline();
                }

                _deviceId = devices[0].Id;
            }
            var result = OpenDevice(_deviceId);
            if (!result)
            {
                return result;
            }

            return GetConnectedModules();
        }

        /// <summary>
        /// The SDK fills a fixed array, and only the first Count entries are valid: for example, 8
        /// slots with Count 2 gives a span of 2.
        /// </summary>
        private Span<S70PrinterItem> GetDeviceList()
        {
            var result = IdpS70Sdk.GetDeviceList(out var list);

            if (list.Count == 0)
            {
                return Span<S70PrinterItem>.Empty;
            }

            return list.Items.AsSpan(0, list.Count);
        }

        /// <summary>
        /// Prints the device fields to the console and returns the info struct whatever the SDK
        /// code was; the code itself is only printed.
        /// </summary>
        private S70PrinterInfo GetDeviceInfo(string id)
        {
            Console.WriteLine($"GetDeviceInfo for '{id}'");
            var result = IdpS70Sdk.GetDeviceInfo(out var info, id, IdpS70SdkConsts.SMART70_DEVICELIST_ALL);

            Console.WriteLine($" - Result: {result:x8}");
            var basic = info.Standard;
            var opt = info.Options;
            var usb = basic.Usb;
            var net = basic.Net;

            Console.WriteLine($"    dev: {basic.Device}");
            Console.WriteLine($"     id: {basic.Id}");
            Console.WriteLine($"    pid: {basic.Pid}");
            Console.WriteLine($"   name: {basic.Name}");
            Console.WriteLine($"devtype: {basic.DeviceType}");
            Console.WriteLine($" USB:");
            Console.WriteLine($"    link: {usb.Link}");
            Console.WriteLine($"    port: {usb.Port}");
            Console.WriteLine($"isBridge: {usb.IsBridge}");
            Console.WriteLine($" NET:");
            Console.WriteLine($"  ip: {net.Ip}");
            Console.WriteLine($"port: {net.Port}");
            Console.WriteLine($" ssl: {net.IsSsl}");
            Console.WriteLine($" ver: {net.ProtocolVersion}");
            Console.WriteLine($" Options:");
            Console.WriteLine($" ic1: {opt.ic1}");
            Console.WriteLine($" ic2: {opt.ic2}");
            Console.WriteLine($" rf1: {opt.rf1}");
            Console.WriteLine($" rf2: {opt.rf2}");

            return info;
        }

        private Response OpenDevice(string id)
        {
            // Throws if a handle is still stored, so calling Connect twice needs a Disconnect in
            // between.
            CheckHandle(false);
            var res = IdpS70Sdk.OpenDevice(out var handle, id, IdpS70SdkConsts.SMART70_DEVICELIST_ALL);

            _handle = handle;
            // IsConnected is set only on SDK code 0, but the handle is stored either way.
            IsConnected = res == 0;

            return Helpers.GetResponse(res);
        }

        /// <summary>
        /// Clears the handle and IsConnected whatever CloseDevice returns.
        /// </summary>
        private void CloseDevice()
        {
            CheckHandle();

            var res = IdpS70Sdk.CloseDevice(_handle);

            _handle = IntPtr.Zero;
            IsConnected = false;
        }

        private Response GetConnectedModules()
        {
            CheckHandle();
            var result = IdpS70Sdk.GetConnectedModules(_handle, out var list);

            // Stored even when the call fails; the result code goes back to Connect.
            _modules = list;

            return Helpers.GetResponse(result);
        }

        private S70Status GetModuleStatus(byte moduleId)
        {
            CheckHandle();

            var result = IdpS70Sdk.GetStatus(_handle, moduleId, out var status);
            if (result != 0)
            {
                // Status -1 marks a failed query; only a successful call is decoded by
                // ParseStatus.
                return new S70Status
                {
                    ModuleId = moduleId,
                    Status = -1
                };
            }

            return IdpS70SdkConsts.ParseStatus(moduleId, status);
        }

        /// <summary>
        /// Ready only when the call succeeds and reports status 0, so any SDK error counts as not
        /// ready.
        /// </summary>
        private bool IsModuleReady(byte moduleId)
        {
            CheckHandle();

            var result = IdpS70Sdk.IsModuleReady(_handle, moduleId, out int status);
            if (result != 0)
            {
                return false;
            }

            return status == 0;
        }

        private void RequestPreemption()
        {
            CheckHandle();

            if (!IsConnected)
            {
                throw new InvalidOperationException("Could not request preemption, no device connected.");
            }

            var response = IdpS70Sdk.RequestPreemption(_handle, ref _preemption);
            var p = _preemption.ToInt32();

            _hasPreemption = response == 0 && p != 0xffff;
            // A refused preemption throws, so no command runs without the reservation.
            if (!_hasPreemption)
            {
                throw new InvalidOperationException("Could not request preemption.");
            }
        }

        private void ReleasePreemption()
        {
            CheckHandle();

            if (!IsConnected)
            {
                throw new InvalidOperationException("Could not request preemption, no device connected.");
            }


            // A release needs a valid token; a failed release leaves _hasPreemption set, so
            // Disconnect will try the release again.
            if (_preemption == IntPtr.Zero || _preemption.ToInt32() == 0xffff)
            {
                throw new InvalidOperationException("Could not release preemption, the preemption is not valid.");
            }

            var release = IdpS70Sdk.ReleasePreemption(_handle, _preemption);

            if (release != 0)
            {
                throw new InvalidOperationException("Could not release preemption.");
            }

            _preemption = IntPtr.Zero;
            _hasPreemption = false;
        }

        /// <summary>
        /// The default requires an open handle; passing false requires that none is open, as
        /// OpenDevice does.
        /// </summary>
        private void CheckHandle(bool shouldBePresent = true)
        {
            if (shouldBePresent && _handle == IntPtr.Zero)
            {
                throw new InvalidOperationException("No S70 device was opened. Open a device first.");
            }

            if (!shouldBePresent && _handle != IntPtr.Zero)
            {
                throw new InvalidOperationException("A S70 device is still opened.");
            }
        }

        /// <summary>
        /// Requires an open handle, a connected device and a held preemption, in that order.
        /// </summary>
        private void CheckPrinter()
        {
            CheckHandle();

            if (!IsConnected)
            {
                throw new InvalidOperationException("No device is opened.");
            }

            if (!_hasPreemption)
            {
                throw new InvalidOperationException("Invalid preemption present.");
            }
        }

        public override Response Disconnect()
        {
            // The release comes first because it needs the handle and IsConnected that CloseDevice
            // clears. If it throws, the device stays open.
            if (_hasPreemption)
            {
                ReleasePreemption();
            }

            if (IsConnected)
            {
                CloseDevice();
            }

            // Also clears a handle stored by a failed open, which would otherwise make the next
            // OpenDevice throw.
            _handle = IntPtr.Zero;

            return Response.Info("The device was disconnected.", DeviceStatus.Unknown);
        }

        public override string GetSdkVersion()
        {
            return IdpS70Sdk.GetSdkVersion();
        }

        public override Response MoveCard(MoveDestination dest = MoveDestination.ContactlessEncoding)
        {
            // Magnetic maps to 1, chip to 2 and contactless to 3; any other value throws before
            // the device is touched. _cardPosition is not updated by this overload.
            int target = dest switch
            {
                MoveDestination.ChipEncoding => 2,
                MoveDestination.ContactlessEncoding => 3,
                MoveDestination.MagneticEncoding => 1,

                _ => throw new ArgumentOutOfRangeException(nameof(dest), dest, null)
            };

            CheckHandle();
            // Each move takes the preemption and gives it back right after, so the device is
            // reserved for one command at a time. A refused preemption throws before the move, and
            // an exception from the SDK call would leave the preemption held.
            RequestPreemption();

            var result = IdpS70Sdk.CardMovePosition(_handle, _cardPosition, (byte)target);

            ReleasePreemption();

            return Helpers.GetResponse(result);
        }

        public override Response MoveCard(string source, string target)
        {
            // Both strings go through Helpers.ParseModuleIdentifier into an id byte and an option
            // byte.
            var (sourceId, sourceOpt) = Helpers.ParseModuleIdentifier(source);
            var (targetId, targetOpt) = Helpers.ParseModuleIdentifier(target);

            return MoveCard(sourceId, sourceOpt, targetId, targetOpt);
        }

        private Response MoveCard(byte sourceId, byte sourceOpt, byte targetId, byte targetOpt)
        {
            CheckHandle();
            RequestPreemption();

            var result = IdpS70Sdk.CardMove2(_handle, sourceId, sourceOpt, targetId, targetOpt, IdpS70SdkConsts.SMART70_COMMAND_WAITFINISH);

            // With SMART70_COMMAND_WAITFINISH, the result reflects the finished move. For example,
            // a successful move to 0x21 sets the position to 0x21, and a later EjectCard ejects
            // from 0x21.
            _cardPosition = result == 0 ? (byte)targetId : (byte)0;
            ReleasePreemption();

            return Helpers.GetResponse(result);
        }

        private Response EjectCard(byte sourceId)
        {
            CheckHandle();
            RequestPreemption();

            var result = IdpS70Sdk.CardEject(_handle, sourceId);

            // A failed eject keeps the position, so a retry uses the same source module.
            _cardPosition = result == 0 ? (byte)0 : _cardPosition;

            ReleasePreemption();

            return Helpers.GetResponse(result);
        }

        public override Response EjectCard(EjectDestination dest = EjectDestination.Eject)
        {
            // Ejects from wherever the last successful module-to-module move put the card.
            return EjectCard(_cardPosition);
        }

        /// <summary>
        /// Starts as Ready and appends "[id],names;" for each cached module. A non-ready module
        /// that is not a multi-hopper sets an error at once. Non-ready multi-hoppers set an error
        /// only when their count reaches the number of ids with bit 0x20 set. With two such ids,
        /// one non-ready hopper leaves the result Ready and a second one sets the error. A later
        /// error overwrites the DeviceStatus set by an earlier one.
        /// </summary>
        public override Response GetPrinterStatus()
        {
            var response = Response.Info("The device is ready.", DeviceStatus.Ready);
            // Counts across the whole Devices array, not only the first Count entries that the
            // loop visits.
            var exitsInUse = _modules.Devices.AsQueryable().Count(d => (d.Id & 0x20) != 0);
            var reportedMhInUse = 0;

            for (var i = 0; i < _modules.Count; i++)
            {
	            var module = _modules.Devices[i].Id;
	            var status = GetModuleStatus(module);

                // Module 0x21 adds "[21]," to the message.
                response.Message += $"[{module:x2}],";
                response.Message += string.Join(',', status.StatusNames);
                response.Message += ";";
                if (!IsModuleReady(module))
                {
	                if (status.ModuleType == S70ModuleType.MultiHopper)
	                {
		                reportedMhInUse++;

		                if (reportedMhInUse == exitsInUse)
		                {
			                response.DeviceStatus = Helpers.MapDeviceStatus(status);
			                response.Kind = ResponseKind.Error;
		                }
	                }
	                else
	                {
		                response.DeviceStatus = Helpers.MapDeviceStatus(status);
		                response.Kind = ResponseKind.Error;
	                }
                }
            }

            return response;
        }
    }
}
