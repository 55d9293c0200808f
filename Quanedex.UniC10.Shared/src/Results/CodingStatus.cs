namespace Quanedex.UniC10.Shared.Results;


/// <summary>
/// Describes the state of the coding process.
/// </summary>
public enum CodingStatus
{
    /// <summary>
    /// The coding process is started (the last step was successful).
    /// </summary>
    CodingStart,

    /// <summary>
    /// The coding process was finished successfully.
    /// </summary>
    CodingSuccess,

    /// <summary>
    /// The coding process wasn't successful for some reason.
    /// </summary>
    CodingFail,

    /// <summary>
    /// The card/transponder was removed without coding process being finished.
    /// </summary>
    CardRemoved,

    /// <summary>
    /// There is no card detected at all currently or the card could not be detected.
    /// </summary>
    CodingError,

    /// <summary>
    /// The coding process successfully finished one step.
    /// </summary>
    CodingStep,

    /// <remarks>
    /// This value is reached only for two actions: COMMISSIONCREATECARD and COMMISSIONOVERRIDECARD.
    /// </remarks>
    CardFinished = 7,
}
