// Stand-in: the return codes of the Evolis C library (evolis_get_state, evolis_set_card_pos, ...),
// with the members this SDK names. Success is 0, failures are negative, one block of ten per area.
namespace Quanedex.PrinterSdk.PrinterAPI.Evolis
{
	internal enum ReturnCode
	{
		Ok = 0,
		Eok = Ok,
		// General
		Eundefined = -1,
		Einternal = -2,
		Ecancelled = -3,
		Edisabled = -4,
		Eunsupported = -5,
		Eparams = -6,
		Etimeout = -7,
		// Network
		SystemEnetwork = -11,
		PrinterNetworkEcert = -12,
		PrinterNetworkError = -13,
		// Card
		CardError = -21,
		CardEinsertion = -22,
		// Smart
		SmartError = -31,
		SmartEnocom = -32,
		SmartEnocard = -33,
		SmartEbusy = -34,
		// System
		SystemError = -41,
		SystemEbusy = -42,
		SystemEfile = -43,
		// Session
		SessionEtimeout = -51,
		SessionEbusy = -52,
		SessionDisabled = -53,
		SessionFailed = -54,
		SessionEnabled = -55,
		// Print
		PrintEdata = -61,
		PrintNeedaction = -62,
		PrintEmechanical = -63,
		PrintWaitcardinsert = -64,
		PrintWaitcardeject = -65,
		PrintEunknownribbon = -66,
		PrintEnoimage = -67,
		PrintWsetting = -68,
		PrintEjob = -69,
		PrintEsession = -70,
		// Lamination
		LamEnocom = -71,
		LamEdevice = -72,
		LamError = -73,
		LamEvalue = -74,
		// Magnetic
		MagError = -81,
		MagEdata = -82,
		MagEblank = -83,
		// Printer
		PrinterEnocom = -91,
		PrinterEreply = -92,
		PrinterEother = -93,
		PrinterEbusy = -94,
		PrinterNostatus = -95,
		PrinterEmodel = -96,
		// User
		UserError = -101,
		UserEunidentified = -102,
		UserEunauthorized = -103,
		UserEtimeout = -104,
		UserEinvalid = -105,
		// Sandbox
		SandboxError = -111,
		SandboxEbusy = -112,
		// Service
		SvcEnocom = -121,
		SvcEreply = -122,
		SvcError = -123,
		SvcEdata = -124,
		SvcNoEvent = -125,
		SvcEevent = -126,
		SvcEaction = -127,
		// Http
		HttpReplyNotOk = -131,
		HttpErequestError = -132,
		HttpEreplyFormat = -133,
		HttpError = -134,
	}
}
