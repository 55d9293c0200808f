/*
 * Declares the exports of a native plugin library as P/Invoke methods. Strings cross the boundary
 * only as raw pointers, so callers allocate their inputs themselves. Outputs come back through ref
 * nint slots that the native side fills. Each export is found by the C# method name on its first
 * call, so a missing library or export only shows up when that method is first used.
 */
using System;
using System.Runtime.InteropServices;

namespace Quanedex.UniC10.Direct
{
    internal static class UniC10Wrapper
    {
        // Return strings need to be freed via FreeWideChar

        const string DLL_NAME = "UniC10_Plugin.dll";

        /// <summary>
        /// A ref nint passes the address of the caller's variable, so the native side can write a
        /// pointer into it, and the caller must read the string from that pointer.
        /// </summary>
        [DllImport(DLL_NAME)]
        public static extern int GetConverterIDs(ref nint converterIDs);

        [DllImport(DLL_NAME)]
        public static extern int GetConverterName(byte converterId, ref nint converterName);

        [DllImport(DLL_NAME)]
        public static extern int GetConverterDesc(byte converterId, ref nint converterDesc);

        /// <summary>
        /// The UID goes in as a pointer the caller supplies, and the converted UID comes back
        /// through the ref slot.
        /// </summary>
        [DllImport(DLL_NAME)]
        public static extern int ConvertUID(byte converterId, nint uid, ref nint convertedUId);

        [DllImport(DLL_NAME)]
        public static extern void GetRegisteredReaderNames(ref nint readerNames);

        [DllImport(DLL_NAME)]
        public static extern void FreeWideChar(nint wideChar);

        /// <summary>
        /// Stop bits and parity travel as single bytes, so managed enum values must fit in a byte
        /// before this call.
        /// </summary>
        [DllImport(DLL_NAME)]
        public static extern int ConnectReader(nint readerName, byte comPort, uint baudRate, byte stopBits, byte dataBits, byte parity);

        /// <summary>
        /// If codingCallback is made from a delegate, that delegate must stay reachable for as long
        /// as the native side may call it, or the garbage collector can free it. The two ref int
        /// and ref byte arguments receive plain values, not pointers.
        /// </summary>
        [DllImport(DLL_NAME)]
        public static extern int PrepareCoding(nint commXml, nint codingCallback, nint parent, ref int estimatedCreationSteps, ref byte hasCardId, ref nint maxCardId, ref nint varData);

        [DllImport(DLL_NAME)]
        public static extern int AnalyzeCodingMask(nint commXml, ref nint transType, ref byte hasCardId, ref nint maxCardId, ref nint varData);

        [DllImport(DLL_NAME)]
        public static extern int SyncCode(nint cardId, nint varData, ref nint cardUid, ref nint cardIdAfterCode, ref nint errorMessage);

        /// <summary>
        /// chipType and chipVersion receive integers directly, while every ref nint here receives a
        /// pointer.
        /// </summary>
        [DllImport(DLL_NAME)]
        public static extern int SyncCodeExtraInfo(nint cardId, nint varData, ref nint cardUid, ref nint transponderTypeAfterCode, ref nint userInput, ref int chipType, ref int chipVersion, ref nint laserParametersFront, ref nint laserParametersBack, ref nint errorMessage);

        /// <summary>
        /// The version comes back as a pointer return value rather than through a ref slot.
        /// </summary>
        [DllImport(DLL_NAME)]
        public static extern nint GetDLLVersion();

        [DllImport(DLL_NAME)]
        public static extern int IsPCSCReader(nint readerName);

        [DllImport(DLL_NAME)]
        public static extern int GetCodingState();

        [DllImport(DLL_NAME)]
        public static extern int CheckReaderConnection();

        /// <summary>
        /// The void exports return no status, so the caller cannot see whether they succeeded from
        /// the return value.
        /// </summary>
        [DllImport(DLL_NAME)]
        public static extern void DisconnectReader();

        [DllImport(DLL_NAME)]
        public static extern int GetConnectedComPort(ref byte comPort);

        [DllImport(DLL_NAME)]
        public static extern void SetLanguage(nint lang);

        [DllImport(DLL_NAME)]
        public static extern int PerformRegistration(nint parent);

        [DllImport(DLL_NAME)]
        public static extern nint GetCustomerCode();

        /// <summary>
        /// The export is looked up by this exact spelling, so changing the case of the method name
        /// breaks the binding.
        /// </summary>
        [DllImport(DLL_NAME)]
        public static extern nint GetReaderSNR();

        [DllImport(DLL_NAME)]
        public static extern void ClearRegistration();

        [DllImport(DLL_NAME)]
        public static extern int CheckRegistration();

        [DllImport(DLL_NAME)]
        public static extern int SearchCards(nint transType, ref nint transDesc);

        [DllImport(DLL_NAME)]
        public static extern int SearchCardsExtraInfo(nint transType, ref nint transDesc);

        [DllImport(DLL_NAME)]
        public static extern int ReadLegicMaster();

        [DllImport(DLL_NAME)]
        public static extern int CheckLegicMasters(ref nint missingMasters);

        [DllImport(DLL_NAME)]
        public static extern int ReadLegicMasterMemory(ref nint masters);

        /// <summary>
        /// segNum is a single byte, so a managed segment number must be narrowed to fit before this
        /// call.
        /// </summary>
        [DllImport(DLL_NAME)]
        public static extern int ReadLegicAdvantStamp(byte segNum, ref nint stamp);

        [DllImport(DLL_NAME)]
        public static extern int AbortCoding();

        [DllImport(DLL_NAME)]
        public static extern int GetLoadedCommissionTransType(ref nint transType);

        [DllImport(DLL_NAME)]
        public static extern int LoadReadDefinition(nint readDefFile);

        [DllImport(DLL_NAME)]
        public static extern int ReadCard(ref nint readData);
    }
}
